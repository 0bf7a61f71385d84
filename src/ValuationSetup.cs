/*
 * Defines the valuation setups keyed by use group, construction type and modifier code, with their
 * lookup codes, and moves them to and from storage. A setup is found either by its three codes
 * (LoadByID) or by its key (LoadByKey). Both go through the private Load, which takes only the
 * first row returned. Add, update and delete write the APSUVLTN table with values built by Values,
 * while reads use the ValuationSetup view. ValuationSetupCollection reads many setups at once
 * under conditions and an ordering given by the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR
{
    /// <summary>
    /// A code of a lookup table, such as a use group or a construction type.
    /// </summary>
    public class LookupCode
    {
        public string Code { get; set; }
        public string Description { get; set; }

        internal LookupCode Clone()
        {
            // A shallow copy is enough here, as both fields are strings; the runtime type is kept,
            // so a ModifierCode stays a ModifierCode.
            return (LookupCode)MemberwiseClone();
        }
    }

    /// <summary>
    /// A valuation modifier code with the factor that it applies to a valuation.
    /// </summary>
    public class ModifierCode : LookupCode
    {
        public decimal ValuationModifier { get; set; }
    }

    public interface IValuationSetup : IComponent
    {
        int ValuationSetupKey { get; set; }
        LookupCode UseGroup { get; set; }
        LookupCode ConstructionType { get; set; }
        ModifierCode ValuationModifier { get; set; }
        decimal Multiplier { get; set; }
        bool UseSquareFootage { get; set; }
        DateTime? EffectiveDate { get; set; }
        DateTime? ExpireDate { get; set; }

        Result LoadByID();
        Result LoadByKey();
        Result AddValuationSetup();
        Result UpdateValuationSetup();
        Result DeleteValuationSetup();
        void Clear();
    }

    /// <summary>
    /// The valuation per unit of area of one use group, construction type and valuation modifier. Stored in
    /// APSUVLTN, read through the view ValuationSetup.
    /// </summary>
    public class ValuationSetup : IValuationSetup
    {
        public ValuationSetup()
        {
            // Clear creates the three code objects, so Values and LoadByID can read their Code
            // without a null check on a new setup.
            Clear();
        }

        public int ValuationSetupKey { get; set; }
        public LookupCode UseGroup { get; set; }
        public LookupCode ConstructionType { get; set; }
        public ModifierCode ValuationModifier { get; set; }
        public decimal Multiplier { get; set; }
        public bool UseSquareFootage { get; set; }
        public DateTime? EffectiveDate { get; set; }
        public DateTime? ExpireDate { get; set; }

        public void Clear()
        {
            ValuationSetupKey = 0;
            UseGroup = new LookupCode();
            ConstructionType = new LookupCode();
            ValuationModifier = new ModifierCode();
            Multiplier = 0;
            UseSquareFootage = false;
            EffectiveDate = null;
            ExpireDate = null;
        }

        /// <summary>Loads the setup of the three codes; NoDataFound when there is none.</summary>
        public Result LoadByID()
        {
            // The dotted, quoted column names match the Code properties of the three nested
            // objects; when several rows match, Load takes the first.
            return Load("SELECT * FROM ValuationSetup WHERE \"UseGroup.Code\" = @p0 AND \"ConstructionType.Code\" = @p1 AND \"ValuationModifier.Code\" = @p2",
                UseGroup.Code, ConstructionType.Code, ValuationModifier.Code);
        }

        public Result LoadByKey()
        {
            return Load("SELECT * FROM ValuationSetup WHERE ValuationSetupKey = @p0", ValuationSetupKey);
        }

        public Result AddValuationSetup()
        {
            int key;
            Result ret = Database.Execute(out key, "INSERT INTO APSUVLTN (UseGroupCode, ConstructionTypeCode, ValuationModifierCode, Multiplier, "
                + "UseSquareFootage, EffectiveDate, ExpireDate) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", Values());
            // When the insert fails, the key keeps its earlier value.
            if (ret.IsSuccess)
                ValuationSetupKey = key;
            return ret;
        }

        public Result UpdateValuationSetup()
        {
            // The key appended by Values becomes @p7, after the seven column values.
            return Database.Execute("UPDATE APSUVLTN SET UseGroupCode = @p0, ConstructionTypeCode = @p1, ValuationModifierCode = @p2, Multiplier = @p3, "
                + "UseSquareFootage = @p4, EffectiveDate = @p5, ExpireDate = @p6 WHERE ValuationSetupKey = @p7", Values(ValuationSetupKey));
        }

        /// <summary>A setup that an estimate detail uses is kept, with a Result of code 6012.</summary>
        public Result DeleteValuationSetup()
        {
            return Database.Execute("DELETE FROM APSUVLTN WHERE ValuationSetupKey = @p0", ValuationSetupKey);
        }

        internal ValuationSetup Clone()
        {
            ValuationSetup copy = (ValuationSetup)MemberwiseClone();
            // The codes are copied one by one because MemberwiseClone would leave them shared, and
            // editing the copy's codes would then change the original's.
            copy.UseGroup = UseGroup.Clone();
            copy.ConstructionType = ConstructionType.Clone();
            // The cast holds because LookupCode.Clone keeps the runtime type.
            copy.ValuationModifier = (ModifierCode)ValuationModifier.Clone();
            return copy;
        }

        private object[] Values(params object[] more)
        {
            // Position sets the parameter: UseGroup is @p0 through ExpireDate at @p6, matching
            // both column lists.
            List<object> values = new List<object> { UseGroup.Code, ConstructionType.Code, ValuationModifier.Code, Multiplier, UseSquareFootage, EffectiveDate, ExpireDate };
            values.AddRange(more);
            return values.ToArray();
        }

        private Result Load(string sql, params object[] values)
        {
            List<Dictionary<string, object>> rows = Database.Select(sql, values);
            if (rows.Count == 0)
                return Result.NoDataFound;
            // When there is no row, the current values stay as they were.
            PropertyPath.SetAll(this, rows[0]);
            return Result.Success;
        }
    }

    public interface IValuationSetupCollection : IComponent, IEnumerable
    {
        /// <summary>The most setups that Load reads; 0 reads them all.</summary>
        int MaxCollectionRecords { get; set; }

        Result Load(DBOperativeCollection wheres, DBOperativeCollection orderbys);
        void Clear();
    }

    public class ValuationSetupCollection : List<IValuationSetup>, IValuationSetupCollection
    {
        public int MaxCollectionRecords { get; set; }

        /// <summary>Adds the setups that fit the wheres.</summary>
        public Result Load(DBOperativeCollection wheres, DBOperativeCollection orderbys)
        {
            // MaxCollectionRecords is handed to the query as the row limit.
            foreach (Dictionary<string, object> row in Database.Select("ValuationSetup", wheres, orderbys, MaxCollectionRecords))
            {
                ValuationSetup setup = new ValuationSetup();
                PropertyPath.SetAll(setup, row);
                Add(setup);
            }
            // The held setups are not cleared first, so the result counts them too: with two held
            // and none read, Load still returns Success.
            return Count == 0 ? Result.NoDataFound : Result.Success;
        }
    }
}
