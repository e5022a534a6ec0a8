/*
 * Extension methods on IIlEmitter that emit IL for a dynamic invoker whose argument 0 is an
 * object[]. They load array elements, cast or unbox them to target types, and emit construction,
 * calls and returns. EmitLoadArg and EmitLoadInt pick the shortest opcode form for a given number.
 * The helpers only push values, so callers must keep the evaluation stack balanced.
 * EmitCastIfNeeded relies on the emitter's StackType describing the value that was just pushed.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using App.Security.Keys;
using EntityBoxes;

namespace BannerModels
{
	internal static class ILEmitExtensions
	{
		public static void EmitCastIfNeeded(this IIlEmitter emitter, Type type)
		{
			// No instruction is emitted when the pushed value already fits the target, for example
			// a string going to object.
			if (!type.IsAssignableFrom(emitter.StackType))
			{
				// Array elements are boxed objects, so a value type needs Unbox_Any, while a
				// reference type only needs a checked Castclass.
				emitter.EmitType(type.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, type);
			}
		}

		/// <summary>
		/// For example, index 2 and int emit ldarg.0, ldc.i4.2, ldelem.ref and then unbox.any to
		/// Int32.
		/// </summary>
		public static void EmitLoadArgAndCast(this IIlEmitter emitter, int index, Type type)
		{
			emitter.EmitLoadArrayArgument(index);
			emitter.EmitCastIfNeeded(type);
		}

		public static void EmitLoadArrayArgument(this IIlEmitter emitter, int index)
		{
			emitter.EmitLoadArg(0);
			emitter.EmitLoadInt(index);
			emitter.EmitLoadElementRef();
		}

		public static void EmitLoadElementRef(this IIlEmitter emitter)
		{
			emitter.EmitOp(OpCodes.Ldelem_Ref);
		}

		/// <summary>
		/// Treats the last element of the argument-0 array as a nested object[] and caches it in a
		/// local. It then pushes each element of that array, converted to its parameter's type,
		/// leaving parameters.Length values on the stack in order.
		/// </summary>
		public static void EmitUnboxParameters(this IIlEmitter emitter, ParameterInfo[] parameters)
		{
			LocalBuilder localBuilder = emitter.DeclareLocal(typeof(object[]));
			emitter.EmitOp(OpCodes.Ldarg_0);
			emitter.EmitOp(OpCodes.Ldarg_0);
			emitter.EmitOp(OpCodes.Ldlen);
			// ldlen yields a native unsigned int, so it is converted to int32 before the
			// subtraction. For a three-element array this loads index 2, and for an empty array
			// index -1 throws at run time.
			emitter.EmitOp(OpCodes.Conv_I4);
			emitter.EmitOp(OpCodes.Ldc_I4_1);
			emitter.EmitOp(OpCodes.Sub);
			emitter.EmitOp(OpCodes.Ldelem_Ref);
			emitter.EmitType(OpCodes.Castclass, typeof(object[]));
			emitter.EmitLocal(OpCodes.Stloc, localBuilder);
			for (int i = 0; i < parameters.Length; i++)
			{
				emitter.EmitLocal(OpCodes.Ldloc, localBuilder);
				emitter.EmitInt(OpCodes.Ldc_I4, i);
				emitter.EmitOp(OpCodes.Ldelem_Ref);
				emitter.EmitType(parameters[i].ParameterType.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, parameters[i].ParameterType);
			}
		}

		public static void EmitCallVirtual(this IIlEmitter emitter, MethodInfo method)
		{
			emitter.EmitMethod(OpCodes.Callvirt, method);
		}

		public static void EmitNewObject(this IIlEmitter emitter, ConstructorInfo constructor)
		{
			emitter.EmitConstructor(OpCodes.Newobj, constructor);
		}

		public static void EmitLoadArg(this IIlEmitter emitter, int index)
		{
			if (index != 0)
			{
				if (index != 1)
				{
					if (index != 2)
					{
						if (index != 3)
						{
							// Indexes 4 to 255 fit the one-byte Ldarg_S operand; larger indexes
							// take the long form.
							if (index <= 255)
							{
								emitter.EmitByte(OpCodes.Ldarg_S, (byte)index);
							}
							else
							{
								emitter.EmitInt(OpCodes.Ldarg, index);
							}
						}
						else
						{
							emitter.EmitOp(OpCodes.Ldarg_3);
						}
					}
					else
					{
						emitter.EmitOp(OpCodes.Ldarg_2);
					}
				}
				else
				{
					emitter.EmitOp(OpCodes.Ldarg_1);
				}
			}
			else
			{
				emitter.EmitOp(OpCodes.Ldarg_0);
			}
		}

		public static void EmitNewArray(this IIlEmitter emitter, Type type)
		{
			emitter.EmitType(OpCodes.Newarr, type);
		}

		public static void EmitLoadInt(this IIlEmitter emitter, int value)
		{
			if (value == 0)
			{
				emitter.EmitOp(OpCodes.Ldc_I4_0);
				return;
			}
			if (value != 1)
			{
				if (value != 2)
				{
					if (value != 3)
					{
						if (value != 4)
						{
							if (value != 5)
							{
								if (value != 6)
								{
									if (value != 7)
									{
										if (value != 8)
										{
											// Values from -128 to 127 that have no dedicated
											// opcode, such as -1 or 100, use the one-byte
											// Ldc_I4_S. A value such as 200 takes the four-byte
											// Ldc_I4.
											if (value > -129 && value < 128)
											{
												emitter.EmitSByte(OpCodes.Ldc_I4_S, (sbyte)value);
											}
											else
											{
												emitter.EmitInt(OpCodes.Ldc_I4, value);
											}
										}
										else
										{
											emitter.EmitOp(OpCodes.Ldc_I4_8);
										}
									}
									else
									{
										emitter.EmitOp(OpCodes.Ldc_I4_7);
									}
								}
								else
								{
									emitter.EmitOp(OpCodes.Ldc_I4_6);
								}
							}
							else
							{
								emitter.EmitOp(OpCodes.Ldc_I4_5);
							}
						}
						else
						{
							emitter.EmitOp(OpCodes.Ldc_I4_4);
						}
					}
					else
					{
						emitter.EmitOp(OpCodes.Ldc_I4_3);
					}
				}
				else
				{
					emitter.EmitOp(OpCodes.Ldc_I4_2);
				}
			}
			else
			{
				emitter.EmitOp(OpCodes.Ldc_I4_1);
			}
		}

		public static void EmitCastClass(this IIlEmitter emitter, Type type)
		{
			emitter.EmitType(OpCodes.Castclass, type);
		}

		/// <summary>
		/// The value left on the stack must match the return type of the emitted method.
		/// </summary>
		public static void EmitReturn(this IIlEmitter emitter)
		{
			emitter.EmitOp(OpCodes.Ret);
		}
	}
}
