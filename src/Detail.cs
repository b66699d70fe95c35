/*
 * Abstract base for detail entries; Generate returns null unless overridden.
 */
using UnityEngine;

public abstract class Detail
{ 
	public enum FieldTypes
	{
		Text,
		CheckBox,
		Slider,
		LongText,
		HorizontalSeperator,
	}

	public virtual GameObject Generate()
	{
		return null;
	}
}
