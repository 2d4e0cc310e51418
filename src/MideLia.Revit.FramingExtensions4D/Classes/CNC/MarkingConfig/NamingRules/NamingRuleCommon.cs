/*
 * Holds a naming rule's member-marking and position-printing options as settable properties, each
 * with a default so a new instance is usable before anything is assigned. Setters only store
 * values, with no validation or checks between related options.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.ElementRules;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
	public class NamingRuleCommon:NamingRule,INotifyPropertyChanged
	{
		/// <summary>
		/// Marking members is on by default, while marking their positions is off until enabled.
		/// </summary>
		public bool MarkMembers { get; set; } = true;
		public bool MarkPositionMembers { get; set; } = false;
		private bool _enableMarkPositionMembers = true;

		public bool EnableMarkPositionMembers
		{
			get
			{
				return true;
			}
			set
			{
				_enableMarkPositionMembers = value;
			}
		}
		public bool PrintMembersPositions { get; set; } = true;
		public bool IncludeRotatedPrintElementPositions { get; set; } = true;
		public bool IncludeWithCutEndsPrintElementPositions { get; set; } = true;
		public bool PrintMembersPositionsProjectedToSide { get; set; } = false;
		/// <summary>
		/// Stored for use when projected position printing is turned on, and starts at Outer.
		/// </summary>
		private LayoutMarkingSideEnum _membersPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;
		public LayoutMarkingSideEnum MembersPositionsProjectedToSide
		{
			get
			{
				return _membersPositionsProjectedToSide;
			}
			set
			{
				_membersPositionsProjectedToSide = value;
			}
		}

		/// <summary>
		/// The marking and mark-position sides both start at Outer, and their setters accept any
		/// enum value unchecked.
		/// </summary>
		private LayoutMarkingSideEnum _markingSide = LayoutMarkingSideEnum.Outer;
		public LayoutMarkingSideEnum MarkingSide
		{
			get
			{
				return _markingSide;
			}
			set
			{
				_markingSide = value;
			}
		}
		private LayoutMarkingSideEnum _markPositionSide = LayoutMarkingSideEnum.Outer;
		public LayoutMarkingSideEnum MarkPositionSide
		{
			get
			{
				return _markPositionSide;
			}
			set
			{
				_markPositionSide = value;
			}
		}

		/// <summary>
		/// Print side arrows, indicating bending position 
		/// </summary>
		public bool PrintSidePositionArrows { get; set; } = false;

		/// <summary>
		/// Starts as Outer then Inner; because the property is XmlIgnore, a deserialized instance
		/// keeps this default list instead of a saved one.
		/// </summary>
		private List<LayoutMarkingSideEnum> _projectionSides = new List<LayoutMarkingSideEnum>() { LayoutMarkingSideEnum.Outer, LayoutMarkingSideEnum.Inner };
		[XmlIgnore]
		public List<LayoutMarkingSideEnum> ProjectionSides
		{
			get
			{
				return _projectionSides;
			}
			set
			{
				_projectionSides = value;
			}
		}

	}

}
