using System.Collections.Generic;
using System.Windows;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard {
  public class Channel{
    public int ChannelIndex { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// Always non-null after construction unless a caller assigns null.
    /// </summary>
    public List<SafetyFunction> SafetyFunctions { get; set; }
    internal IFeedback Feedback { get; set; }
    /// <summary>
    /// Indicator determining how exactly (referring to individual paremters) the alias devices are generated
    /// in the master project.
    /// </summary>
    internal int ProjectGenerationFlavour { get; set; }
    public Channel() {
      SafetyFunctions = new List<SafetyFunction>();
    }
  }
}
