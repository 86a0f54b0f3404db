#region Using Directives

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region safeAdvPosMonCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeAdvPosMon element.
	/// </summary>
	internal class safeAdvPosMonCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeAdvPosMonCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeAdvPosMonCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeAdvPosMonCreateAction CreateAction class

	#region safeAndCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeAnd element.
	/// </summary>
	internal class safeAndCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeAndCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeAndCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeAndCreateAction CreateAction class

	#region safeConnShutdownCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeConnShutdown element.
	/// </summary>
	internal class safeConnShutdownCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeConnShutdownCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeConnShutdownCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeConnShutdownCreateAction CreateAction class

	#region safeDecoupleCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeDecouple element.
	/// </summary>
	internal class safeDecoupleCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeDecoupleCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeDecoupleCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeDecoupleCreateAction CreateAction class

	#region safeEdmCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeEdm element.
	/// </summary>
	internal class safeEdmCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeEdmCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeEdmCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeEdmCreateAction CreateAction class

	#region safeEstopCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeEstop element.
	/// </summary>
	internal class safeEstopCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeEstopCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeEstopCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeEstopCreateAction CreateAction class

	#region safeMonCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeMon element.
	/// </summary>
	internal class safeMonCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeMonCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeMonCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeMonCreateAction CreateAction class

	#region safeMutingCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeMuting element.
	/// </summary>
	internal class safeMutingCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeMutingCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeMutingCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeMutingCreateAction CreateAction class

	#region safeOpmodeCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeOpmode element.
	/// </summary>
	internal class safeOpmodeCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeOpmodeCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeOpmodeCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeOpmodeCreateAction CreateAction class

	#region safeOrCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeOr element.
	/// </summary>
	internal class safeOrCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeOrCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeOrCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeOrCreateAction CreateAction class

	#region safeRsCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeRs element.
	/// </summary>
	internal class safeRsCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeRsCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeRsCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeRsCreateAction CreateAction class

	#region safeSrCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeSr element.
	/// </summary>
	internal class safeSrCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeSrCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeSrCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeSrCreateAction CreateAction class

	#region safeTofCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeTof element.
	/// </summary>
	internal class safeTofCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeTofCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeTofCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeTofCreateAction CreateAction class

	#region safeTonCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeTon element.
	/// </summary>
	internal class safeTonCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeTonCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeTonCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeTonCreateAction CreateAction class

	#region safeTon2CreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeTon2 element.
	/// </summary>
	internal class safeTon2CreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeTon2CreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeTon2CreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeTon2CreateAction CreateAction class

	#region safeTwohandCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeTwohand element.
	/// </summary>
	internal class safeTwohandCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeTwohandCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeTwohandCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeTwohandCreateAction CreateAction class

	#region safeXorCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the safeXor element.
	/// </summary>
	internal class safeXorCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new safeXorCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public safeXorCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // safeXorCreateAction CreateAction class

	#region CommentCreateAction CreateAction class
	/// <summary>
	/// CreateAction for the Comment element.
	/// </summary>
	internal class CommentCreateAction : CreateAction
	{
		/// <summary>
		/// Creates a new CommentCreateAction
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> being acted on.</param>
		public CommentCreateAction(Diagram diagram)
			: base(diagram)
		{
		}
	}
	#endregion // CommentCreateAction CreateAction class

}
