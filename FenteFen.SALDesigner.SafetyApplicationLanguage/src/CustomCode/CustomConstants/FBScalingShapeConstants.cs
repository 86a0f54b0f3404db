/*
 * Holds the two scaling-factor label strings as compile-time constants for code that refers to
 * them by name.
 */
using System;
using System.Windows;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomConstants
{
	public static class FBScalingShapeConstants
	{
		public const String ScalingFactorMultiplier = "Scaling Factor Multiplier";
		public const String ScalingFactorDivisor = "Scaling Factor Divisor";
	}
}
