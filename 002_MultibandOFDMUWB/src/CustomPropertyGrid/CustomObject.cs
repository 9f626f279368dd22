/*
 * Supplies property-grid metadata for subclasses by answering most ICustomTypeDescriptor queries
 * with the default TypeDescriptor result for this instance. The exception is property descriptors:
 * each one is wrapped in a CustomPropertyDescriptor so its name and description can come from
 * resources. The unfiltered wrapped set is built once and cached in customProps.
 * Attribute-filtered requests are wrapped afresh on every call and never cached. GetDisplayName
 * lets report code print the same labels the grid shows.
 */
using System;
using System.ComponentModel;

namespace CustomPropertyGrid
{
	public class CustomObject : ICustomTypeDescriptor
	{
		// Implement the TypeDescriptionProvider through the
		// ICustomTypeDescriptor interface
		
		public PropertyDescriptorCollection customProps;

		public String GetClassName()
		{
			// Passing true skips this custom descriptor, so the call reads the class's own
			// reflected metadata instead of re-entering these methods; the same holds for every
			// TypeDescriptor call below.
			return TypeDescriptor.GetClassName(this, true);
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public String GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// only the unfiltered set is kept in customProps
			if(attributes == null)
				return GetProperties();

			// grab properties
			PropertyDescriptorCollection bProps = TypeDescriptor.GetProperties(this, attributes, true);

			PropertyDescriptorCollection props = new PropertyDescriptorCollection(null);

			// return extended props
			foreach(PropertyDescriptor prop in bProps)
			{
				props.Add(new CustomPropertyDescriptor(prop));
			}
			
			return props;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			// Built on the first call; every later call returns the same collection and the same
			// wrapper objects.
			if(customProps == null)
			{
				// grab properties
				PropertyDescriptorCollection bProps = TypeDescriptor.GetProperties(this, true);

				customProps = new PropertyDescriptorCollection(null);

				// return extended props
				foreach(PropertyDescriptor prop in bProps)
				{
					customProps.Add(new CustomPropertyDescriptor(prop));
				}
			}
			
			return customProps;
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		/// <summary>
		/// Looks the name up in the cached wrappers with an exact, case-sensitive match and returns
		/// its resource-backed display name; an unknown name comes back unchanged, e.g. "Foo"
		/// yields "Foo".
		/// </summary>
		public string GetDisplayName(string propertyName)
		{
			customProps = GetProperties();
			
			foreach (PropertyDescriptor p in customProps)
			{
				if (p.Name.Equals(propertyName))
				{
					return p.DisplayName;
				}
			}
			return propertyName;
		}
	}
}
