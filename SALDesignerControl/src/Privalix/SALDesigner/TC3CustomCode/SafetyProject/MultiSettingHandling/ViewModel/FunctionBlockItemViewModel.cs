using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    /// <summary>
    /// Node for one function block of the add-columns tree, holding its parameter ports.
    /// </summary>
    public class FunctionBlockItemViewModel : AddColumnsItemViewModel<FunctionBlockBase>
    {
        public override string Name
        {
            get { return Object.InstanceName; }
        }

        public FunctionBlockItemViewModel(BaseItemViewModel parent, FunctionBlockBase fbb, AddColumnsViewModel rootViewModel)
            : base(parent, fbb, rootViewModel)
        {
            foreach (ParameterPort parameterPort in fbb.ParameterPorts)
            {
                Children.Add(new ParameterPortItemViewModel(this, parameterPort, this.RootViewModel));
            }
        }
    }

    /// <summary>
    /// A parameter port of the add-columns tree: ticking it adds a column for the parameter.
    /// </summary>
    public class ParameterPortItemViewModel : AddColumnsItemViewModel<ParameterPort>
    {
        public override string Name
        {
            get { return Object.PortName; }
        }

        public override bool IsCheckboxEnabled
        {
            get { return true; }
        }

        public override bool IsCheckboxVisible
        {
            get { return true; }
        }

        public ParameterPortItemViewModel(BaseItemViewModel parent, ParameterPort parameterPort, AddColumnsViewModel rootViewModel)
            : base(parent, parameterPort, rootViewModel)
        {
        }
    }
}
