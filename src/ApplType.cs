using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.CDR
{
    public interface IApplType
    {
        int ApplicationTypeKey { get; set; }
        /// <summary>The name of the type.</summary>
        string ApplicationType { get; set; }
        /// <summary>Whether job estimates may be made for this type.</summary>
        bool UseEstimation { get; set; }

        Result LoadByID();
    }

    /// <summary>
    /// An application type, stored in APSAPTYP and read through the view ApplicationType.
    /// </summary>
    public class ApplType : IApplType
    {
        public int ApplicationTypeKey { get; set; }
        public string ApplicationType { get; set; }
        public bool UseEstimation { get; set; }

        /// <summary>Loads the type of this name; without one, the key and UseEstimation are reset.</summary>
        public Result LoadByID()
        {
            List<Dictionary<string, object>> rows = Database.Select("SELECT * FROM ApplicationType WHERE ApplicationType = @p0", ApplicationType);
            if (rows.Count == 0)
            {
                ApplicationTypeKey = 0;
                UseEstimation = false;
                return Result.NoDataFound;
            }
            PropertyPath.SetAll(this, rows[0]);
            return Result.Success;
        }

        internal ApplType Clone()
        {
            return (ApplType)MemberwiseClone();
        }
    }
}
