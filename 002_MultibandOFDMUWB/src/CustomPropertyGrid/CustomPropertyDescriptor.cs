/*
 * Wraps an existing property descriptor and forwards value access, reset, serialization and type
 * queries to it unchanged. Only the display name and description are replaced, with strings looked
 * up in the component type's resources. Each wrapper creates its own ResourceManager in the
 * constructor. Lookups run on every read of DisplayName or Description, so results are not kept
 * between reads.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace CustomPropertyGrid
{
	public class CustomPropertyDescriptor : PropertyDescriptor 
	{
		private const string NameXmlPrefixString = "Name_";
		private const string DescXmlPrefixString = "Desc_";

		private PropertyDescriptor basePropertyDescriptor;
		public ResourceManager resourceManager;
		private string customName = "";
		private string customDescription = "";

		public CustomPropertyDescriptor(PropertyDescriptor basePropertyDescriptor) : base(basePropertyDescriptor)
		{
			this.basePropertyDescriptor = basePropertyDescriptor;
			// The resource base name is the component's full type name, e.g. a property of
			// Multiband_OFDM_UWB.CustPropArb reads the Multiband_OFDM_UWB.CustPropArb resources
			// from that type's assembly.
			string objType = basePropertyDescriptor.ComponentType.Namespace+"."
				+ basePropertyDescriptor.ComponentType.Name;
			resourceManager = new System.Resources.ResourceManager(objType, basePropertyDescriptor.ComponentType.Assembly);
		}

		public override bool CanResetValue(object component)
		{
			return basePropertyDescriptor.CanResetValue(component);
		}

		public override Type ComponentType
		{
			get { return  basePropertyDescriptor.ComponentType; }
		}

		public override string DisplayName
		{
			get 
			{ 
				
				// The key is the prefix plus the wrapped descriptor's display name, e.g.
				// "Name_SampleClockRate"; when no such entry exists, the wrapped display name is
				// shown.
				string searchString = NameXmlPrefixString+basePropertyDescriptor.DisplayName;
						
				string valueString = resourceManager.GetString(searchString);

				customName = (valueString != null) ? valueString : basePropertyDescriptor.DisplayName;
				return customName; 
			}
		}
		
		public override string Description
		{
			get 
			{
				string searchString = DescXmlPrefixString+basePropertyDescriptor.DisplayName;
						
				string valueString = resourceManager.GetString(searchString);

				// The description key also uses the wrapped display name, not Name; a missing
				// entry gives an empty description rather than the wrapped one.
				customDescription = (valueString != null) ? valueString : "";
				
				return customDescription; 
			}
		}
				
		public override object GetValue(object component)
		{
			return basePropertyDescriptor.GetValue(component);
		}

		public override bool IsReadOnly
		{
			get { return basePropertyDescriptor.IsReadOnly; }
		}

		public override string Name
		{
			get { return basePropertyDescriptor.Name;  }
		}

		public override Type PropertyType
		{
			get { return  basePropertyDescriptor.PropertyType; }
		}

		public override void ResetValue(object component)
		{
			basePropertyDescriptor.ResetValue(component);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return basePropertyDescriptor.ShouldSerializeValue(component);
		}

		public override void SetValue (object component, object value)
		{
			basePropertyDescriptor.SetValue(component, value);
		}
	}

}
