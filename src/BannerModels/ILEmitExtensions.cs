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
			if (!type.IsAssignableFrom(emitter.StackType))
			{
				emitter.imethod_4(TypeHelper.smethod_10(type) ? OpCodes.Unbox_Any : OpCodes.Castclass, type);
			}
		}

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
			emitter.imethod_0(OpCodes.Ldelem_Ref);
		}

		public static void EmitUnboxParameters(this IIlEmitter emitter, ParameterInfo[] parameters)
		{
			LocalBuilder localBuilder = emitter.imethod_8(typeof(object[]));
			emitter.imethod_0(OpCodes.Ldarg_0);
			emitter.imethod_0(OpCodes.Ldarg_0);
			emitter.imethod_0(OpCodes.Ldlen);
			emitter.imethod_0(OpCodes.Conv_I4);
			emitter.imethod_0(OpCodes.Ldc_I4_1);
			emitter.imethod_0(OpCodes.Sub);
			emitter.imethod_0(OpCodes.Ldelem_Ref);
			emitter.imethod_4(OpCodes.Castclass, typeof(object[]));
			emitter.imethod_6(OpCodes.Stloc, localBuilder);
			for (int i = 0; i < parameters.Length; i++)
			{
				emitter.imethod_6(OpCodes.Ldloc, localBuilder);
				emitter.imethod_1(OpCodes.Ldc_I4, i);
				emitter.imethod_0(OpCodes.Ldelem_Ref);
				emitter.imethod_4(TypeHelper.smethod_10(parameters[i].ParameterType) ? OpCodes.Unbox_Any : OpCodes.Castclass, parameters[i].ParameterType);
			}
		}

		public static void EmitCallVirtual(this IIlEmitter emitter, MethodInfo method)
		{
			emitter.imethod_7(OpCodes.Callvirt, method);
		}

		public static void EmitNewObject(this IIlEmitter emitter, ConstructorInfo constructor)
		{
			emitter.imethod_5(OpCodes.Newobj, constructor);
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
							if (index <= 255)
							{
								emitter.imethod_3(OpCodes.Ldarg_S, (byte)index);
							}
							else
							{
								emitter.imethod_1(OpCodes.Ldarg, index);
							}
						}
						else
						{
							emitter.imethod_0(OpCodes.Ldarg_3);
						}
					}
					else
					{
						emitter.imethod_0(OpCodes.Ldarg_2);
					}
				}
				else
				{
					emitter.imethod_0(OpCodes.Ldarg_1);
				}
			}
			else
			{
				emitter.imethod_0(OpCodes.Ldarg_0);
			}
		}

		public static void EmitNewArray(this IIlEmitter emitter, Type type)
		{
			emitter.imethod_4(OpCodes.Newarr, type);
		}

		public static void EmitLoadInt(this IIlEmitter emitter, int value)
		{
			if (value == 0)
			{
				emitter.imethod_0(OpCodes.Ldc_I4_0);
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
											if (value > -129 && value < 128)
											{
												emitter.imethod_2(OpCodes.Ldc_I4_S, (sbyte)value);
											}
											else
											{
												emitter.imethod_1(OpCodes.Ldc_I4, value);
											}
										}
										else
										{
											emitter.imethod_0(OpCodes.Ldc_I4_8);
										}
									}
									else
									{
										emitter.imethod_0(OpCodes.Ldc_I4_7);
									}
								}
								else
								{
									emitter.imethod_0(OpCodes.Ldc_I4_6);
								}
							}
							else
							{
								emitter.imethod_0(OpCodes.Ldc_I4_5);
							}
						}
						else
						{
							emitter.imethod_0(OpCodes.Ldc_I4_4);
						}
					}
					else
					{
						emitter.imethod_0(OpCodes.Ldc_I4_3);
					}
				}
				else
				{
					emitter.imethod_0(OpCodes.Ldc_I4_2);
				}
			}
			else
			{
				emitter.imethod_0(OpCodes.Ldc_I4_1);
			}
		}

		public static void EmitCastClass(this IIlEmitter emitter, Type type)
		{
			emitter.imethod_4(OpCodes.Castclass, type);
		}

		public static void EmitReturn(this IIlEmitter emitter)
		{
			emitter.imethod_0(OpCodes.Ret);
		}
	}
}
