using System.Collections.Generic;
using System.Linq;

namespace GarleVik.Configuration.RuntimeConfiguration
{
    /// <summary>
    /// Replaces static parameter values that equal a marker key with the mapped value.
    /// </summary>
    public class SharedConfiguration
    {
        private readonly Dictionary<string, dynamic> _items;
        
        public SharedConfiguration(Dictionary<string , dynamic> mapping)
        {
            _items = mapping;
        }

        public void Apply(ConfigurationComponent configurationComponent)
        {
            foreach (var item in _items)
            {
                ApplySingle(item.Key, item.Value, configurationComponent);
            }
        }

        private static void ApplySingle(string marker, dynamic value, ConfigurationComponent configurationComponent)
        {
            // Matching is by exact value equality; a parameter whose Value is null throws here.
            var params_ = configurationComponent.StaticParameters?
                .Where(parameter => parameter.Value.Equals(marker));
            
            // Components without static parameters are left unchanged.
            if (params_ == null) return;
            
            foreach (var parameter in params_)
            {
                // Changes the Parameter objects in place, so the caller's component is modified.
                parameter.Value = value.ToString();
            }
        }
    }
}
