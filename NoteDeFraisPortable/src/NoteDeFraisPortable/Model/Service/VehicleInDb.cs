/*
 * Stored vehicle with an optional user id that can be converted back to a plain Vehicle.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Service
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VehicleInDb : Vehicle, IWithUserIdNullable
    {
        [DataMember]
        public Guid? User_Id { get; set; }

        /// <summary>
        /// Uses reflection to copy every readable and writable property declared on Vehicle from
        /// this instance into a new Vehicle, so User_Id is dropped. The copy is shallow, so both
        /// objects share any referenced objects.
        /// </summary>
        public Vehicle ToVehicle()
        {
            var result = new Vehicle();

            var propertiesToConvert = typeof(Vehicle).GetRuntimeProperties();
            // Built from the same property set, so each read-write property finds itself by name.
            var srcPropertiesByName = propertiesToConvert.Where(p => p.CanRead && p.CanWrite).ToDictionary(p => p.Name, p => p);

            foreach (var resultProperty in propertiesToConvert)
            {
                if (resultProperty.CanRead && resultProperty.CanWrite)
                {
                    PropertyInfo srcProperty;
                    if (srcPropertiesByName.TryGetValue(resultProperty.Name, out srcProperty))
                    {
                        resultProperty.SetValue(result, srcProperty.GetValue(this, null), null);
                    }
                }
            }

            return result;
        }
    }
}
