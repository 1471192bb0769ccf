// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// the inspector attributes (they only mark fields; SerializeField also makes Instantiate copy a private field).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class PropertyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute
	{
		public readonly float height;
		public SpaceAttribute() { height = 8f; }
		public SpaceAttribute(float _height) { height = _height; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string _header) { header = _header; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string _tooltip) { tooltip = _tooltip; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float _min, float _max) { min = _min; max = _max; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : PropertyAttribute
	{
		public readonly int minLines;
		public readonly int maxLines;
		public TextAreaAttribute() { minLines = 3; maxLines = 3; }
		public TextAreaAttribute(int _minLines, int _maxLines) { minLines = _minLines; maxLines = _maxLines; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class MultilineAttribute : PropertyAttribute
	{
		public readonly int lines;
		public MultilineAttribute() { lines = 3; }
		public MultilineAttribute(int _lines) { lines = _lines; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;
		/// <summary>
		/// This stub only takes the item name; Unity's ContextMenu also has constructors that take
		/// a validate flag and a priority.
		/// </summary>
		public ContextMenu(string _itemName) { menuItem = _itemName; }
	}
}
