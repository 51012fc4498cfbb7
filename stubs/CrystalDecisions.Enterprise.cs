// Stand-in for CrystalDecisions.Enterprise, the Enterprise framework's property bags:
// only the members that the library calls, plus what its tests and example need.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CrystalDecisions.Enterprise
{
    public enum CePropFlags
    {
        cePropFlagBag = 1,
    }

    public class Property
    {
        public string Name { get; set; }
        public object Value { get; set; }
        // The property's own bag, where it was added with cePropFlagBag; else null.
        public Properties Properties { get; set; }
    }

    public class Properties
    {
        // Error code of a look-up of a property that the bag does not hold.
        const int PROPERTY_NOT_FOUND = -2147210697;

        private readonly Dictionary<string, Property> items = new Dictionary<string, Property>();

        public Property this[string name] { get { return items[name]; } }

        public Property Add(string name, object value)
        {
            return Add(name, value, 0);
        }

        public Property Add(string name, object value, CePropFlags flags)
        {
            Property property = new Property();
            property.Name = name;
            property.Value = value;
            if ((flags & CePropFlags.cePropFlagBag) != 0)
            {
                property.Properties = new Properties();
            }
            items.Add(name, property);
            return property;
        }

        public void Delete(string name)
        {
            if (!items.Remove(name))
            {
                throw new COMException("Property not found: " + name, PROPERTY_NOT_FOUND);
            }
        }
    }

    public class ProcessingInfo
    {
        public Properties Properties { get; } = new Properties();
    }
}
