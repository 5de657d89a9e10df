/*
 * Bundles a mileage table with an optional target and an optional list of validators. The
 * constructor requires only the table. The target and the validators default to null when they are
 * not given.
 */
using Bratera.Service.Common.Model.Mileages;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.ModelNameSpace)]
    public class MileageConfigurationInput
    {
        [DataMember]
        public MileageTable MileageTable { get; set; }

        [DataMember(IsRequired = false)]
        public MileageTarget MileageTarget { get; set; }

        [DataMember(IsRequired = false)]
        public List<ExtendedValidator> Validators { get; set; }

        public MileageConfigurationInput()
        {}

        public MileageConfigurationInput(MileageTable mileageTable,
            MileageTarget mileageTarget = null,
            List<ExtendedValidator> validators = null)
        {
            this.MileageTable = mileageTable;
            this.MileageTarget = mileageTarget;
            this.Validators = validators;
        }
    }
}
