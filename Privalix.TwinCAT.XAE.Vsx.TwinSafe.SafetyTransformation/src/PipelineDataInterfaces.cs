namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    // The data kinds a port can carry. Ports of the same kind connect (DataPortBase.DoConnect<T>);
    // the typed In/Out interfaces in PipelinePorts.cs carry the data itself.

    public interface IPipelineSync
    {
    }

    public interface IPipelineTextData : IPipelineSync
    {
    }

    public interface IPipelineXmlData : IPipelineSync
    {
    }
}
