/*
 * Gives a property grid an object's properties ordered by PropertyOrderAttribute value, then by
 * name. GetProperties pairs each property name with its order, sorts the pairs through
 * PropertyOrderPair.CompareTo, and has the descriptor collection reorder itself by the resulting
 * list of names.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace OrderedPropertyGrid
{
    public class PropertySorter : ExpandableObjectConverter 
    {
      /// <summary>
      /// Returning true makes the grid ask GetProperties for child properties.
      /// </summary>
      public override bool GetPropertiesSupported(ITypeDescriptorContext context) { return true; } 

      public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)

      {
          PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes); 
          ArrayList orderedNames = new ArrayList(); 
          foreach (PropertyDescriptor pd in pdc) {
              Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];
              if (attribute != null) { 
                  PropertyOrderAttribute poa = (PropertyOrderAttribute)attribute; orderedNames.Add(new PropertyOrderPair(pd.Name, poa.Order));
              } else {

                  // Properties without the attribute count as order 0, so they sort by name
                  // together with order-0 tagged ones and ahead of any positive order.
                  orderedNames.Add(new PropertyOrderPair(pd.Name, 0));  } }

          orderedNames.Sort(); 
          ArrayList propertyNames = new ArrayList();
          foreach (PropertyOrderPair pop in orderedNames) { propertyNames.Add(pop.Name); } 
          return pdc.Sort((string[])propertyNames.ToArray(typeof(string)));
      }

   }

    // An attribute that lets you control the order in which
    // properties are displayed in the PropertyGrid.
    [AttributeUsage(AttributeTargets.Property)] public class PropertyOrderAttribute : Attribute 
    {
        private int _order;
        public PropertyOrderAttribute(int order) { _order = order; }

        public int Order { get { return _order; } } 
    }

    // Helper class to sort the properties. Implements IComparable to
    // sort based on the Order property first, and the
    // property name second.
    public class PropertyOrderPair : IComparable { 
        private int _order;
        private string _name;
 
        public string Name { get { return _name; } }

        public PropertyOrderPair(string name, int order) 
        {  _order = order; _name = name;  } 
        
         /// <summary>
         /// Lower order sorts first, and equal orders fall back to String.Compare on the names. For
         /// example, order 2 against 5 returns -1, and two order-1 properties Alpha and Beta
         /// compare negative.
         /// </summary>
         public int CompareTo(object obj) 
         {  int otherOrder = ((PropertyOrderPair)obj)._order;

            if (otherOrder == _order)
            {
                String otherName = ((PropertyOrderPair)obj)._name;
                return String.Compare(_name, otherName);
            }
            else if (otherOrder > _order)
            {
                return -1;
            }
            return 1;
         } 
    }
}
