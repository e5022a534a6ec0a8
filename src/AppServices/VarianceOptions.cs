/*
 * Holds one mutable switch for variance and a process-wide default instance. The default is
 * created on the first read of Default, so setting EnableVariance on it affects every caller that
 * shares it.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace AppServices
{
	internal sealed class VarianceOptions
	{
		public static VarianceOptions Default
		{
			get
			{
				return VarianceOptions.defaultInstance.Value;
			}
		}

		public bool EnableVariance
		{
			get
			{
				return this.enableVariance;
			}
			set
			{
				this.enableVariance = value;
			}
		}

		/// <summary>
		/// Lazy in its default thread-safe mode runs the factory at most once, even when the first
		/// reads of Default happen at the same time.
		/// </summary>
		private static readonly Lazy<VarianceOptions> defaultInstance = new Lazy<VarianceOptions>(new Func<VarianceOptions>(AppActions.CreateDefaultVarianceOptions));

		private bool enableVariance;
	}
}
