// Stand-in for the licence library (Agilent.BasebandStudio.Licensing): no licence server exists here, so every check is refused.
using System;
using System.ComponentModel;

namespace Agilent.BasebandStudio.Licensing
{
    /// <summary>Names the licensed feature and version a class needs.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LicensedFeatureAttribute : Attribute
    {
        public LicensedFeatureAttribute(string feature, string version)
        {
            Feature = feature;
            Version = version;
        }

        public string Feature { get; }
        public string Version { get; }
    }

    /// <summary>Licence provider that always refuses: no licence can be had on this machine.</summary>
    public class AgtSgLicenseProvider : LicenseProvider
    {
        public static string LicensePath { private get; set; }

        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            LicensedFeatureAttribute feature = (LicensedFeatureAttribute)Attribute.GetCustomAttribute(type, typeof(LicensedFeatureAttribute));
            string name = feature == null ? type.Name : feature.Feature + " " + feature.Version;
            if (allowExceptions)
                throw new LicenseException(type, instance, "No licence for " + name + " was found at " + LicensePath + ".");
            return null;
        }
    }
}
