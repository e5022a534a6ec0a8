using System;

namespace App.Messaging
{
	/// <summary>
	/// Marks the method that raises PropertyChanged.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class NotifyChangedAttribute : Attribute
	{
	}
}
