// Stand-in for the DSL Tools modeling framework (not served by any registry): copy and delete
// closures of the design surface, following the roles' copy and delete settings.
namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	public class CoreDesignSurfaceCopyClosure : CopyClosureFilter
	{
	}

	public class CoreDesignSurfaceDeleteClosure : CoreDeleteClosure
	{
	}
}
