/*
 * Abstract base for JSON value types: subclasses write themselves to a JsonWriter through Write
 * and give their type code to the protected constructor, which JsonTypeCode reports.
 */
using System;
using System.Runtime.CompilerServices;

/// <summary>基本的Json类型基类，所有类型都会从这个继承</summary>
[Serializable]
public abstract partial class TypeSerializer : SerializerBase
{
	/// <summary>
	/// Set once by the constructor and never changed afterwards.
	/// </summary>
	readonly SerializationTypeCode typeCode;

	/// <summary>写入到输出器</summary>
	/// <param name="writer">需要写入的流（输出器）</param>
	public abstract void Write(JsonWriter writer);

	/// <summary>初始化Json值类型（只能用于继承的子类）</summary>
	/// <param name="code">类型代码结构</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected TypeSerializer(SerializationTypeCode code)
	{
		InitializeInstance(this); typeCode = code;
	}


	/// <summary>获取值的类型代码</summary>
	public SerializationTypeCode JsonTypeCode
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get { return typeCode; }
	}
}
