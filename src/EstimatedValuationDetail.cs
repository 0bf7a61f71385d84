/*
 * Holds the detail lines of a job estimate and moves them to and from storage. A detail refers to
 * its estimate through an EstimatedValuation object of its own, of which only the key is read. It
 * also refers to a ValuationSetup, which Fill loads after the stored row is taken.
 * EstimatedValuationDetailCollection.Load reads all details of one estimate key, which is set
 * through EstimatedValuation.EstimatedValuationKey, and fills each one through Fill. When an
 * estimate is added, its key is put on every detail before AddEstimatedValuationDetail inserts it.
 */
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CDR;

namespace Welririx.CDR.Use
{
    public interface IEstimatedValuationDetail : IComponent
    {
        int EstimatedValuationDetailKey { get; set; }
        /// <summary>The estimate that the detail belongs to; only its key is used.</summary>
        IEstimatedValuation EstimatedValuation { get; }
        IValuationSetup ValuationSetup { get; }
        double UseArea { get; set; }
        decimal DeclaredValuation { get; set; }
        decimal CalculatedValuation { get; set; }
        string Comments { get; set; }

        Result LoadByKey();
        Result CopyFrom(IEstimatedValuationDetail source);
        Result AddEstimatedValuationDetail();
        Result UpdateEstimatedValuationDetail();
        Result DeleteEstimatedValuationDetail();
        void Clear();
    }

    /// <summary>
    /// A line of a job estimate: a valuation setup with an area and the valuation worked out from them.
    /// Stored in APSUEVDT, read through the view EstimatedValuationDetail.
    /// </summary>
    public class EstimatedValuationDetail : IEstimatedValuationDetail
    {
        public EstimatedValuationDetail()
        {
            // Clear gives every new detail its own estimate holder and setup, so Values and
            // CopyFrom can read their keys without a null check.
            Clear();
        }

        public int EstimatedValuationDetailKey { get; set; }
        public IEstimatedValuation EstimatedValuation { get; private set; }
        public IValuationSetup ValuationSetup { get; private set; }
        public double UseArea { get; set; }
        public decimal DeclaredValuation { get; set; }
        public decimal CalculatedValuation { get; set; }
        public string Comments { get; set; }

        public void Clear()
        {
            EstimatedValuationDetailKey = 0;
            // A fresh estimate object per detail, not shared; AddEstimatedValuation writes the
            // parent's key into it before the insert.
            EstimatedValuation = new EstimatedValuation();
            ValuationSetup = new ValuationSetup();
            UseArea = 0;
            DeclaredValuation = 0;
            CalculatedValuation = 0;
            Comments = null;
        }

        public Result LoadByKey()
        {
            List<Dictionary<string, object>> rows = Database.Select("SELECT * FROM EstimatedValuationDetail WHERE EstimatedValuationDetailKey = @p0", EstimatedValuationDetailKey);
            // With no row the fields keep their values; with a row, the setup's own load decides
            // the result.
            return rows.Count == 0 ? Result.NoDataFound : Fill(rows[0]);
        }

        /// <summary>Copies all values, the key too; the setup is copied, not shared.</summary>
        public Result CopyFrom(IEstimatedValuationDetail source)
        {
            EstimatedValuationDetailKey = source.EstimatedValuationDetailKey;
            // Only the key is copied, onto this detail's own estimate holder; the source's
            // estimate object is not shared.
            EstimatedValuation.EstimatedValuationKey = source.EstimatedValuation.EstimatedValuationKey;
            // The cast needs the source's setup to be a ValuationSetup; any other IValuationSetup
            // throws InvalidCastException.
            ValuationSetup = ((ValuationSetup)source.ValuationSetup).Clone();
            UseArea = source.UseArea;
            DeclaredValuation = source.DeclaredValuation;
            CalculatedValuation = source.CalculatedValuation;
            Comments = source.Comments;
            return Result.Success;
        }

        public Result AddEstimatedValuationDetail()
        {
            int key;
            Result ret = Database.Execute(out key, "INSERT INTO APSUEVDT (EstimatedValuationKey, ValuationSetupKey, UseArea, DeclaredValuation, "
                + "CalculatedValuation, Comments) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", Values());
            // On failure the key keeps its earlier value, so a new detail stays at 0.
            if (ret.IsSuccess)
                EstimatedValuationDetailKey = key;
            return ret;
        }

        public Result UpdateEstimatedValuationDetail()
        {
            // Values gives @p0 to @p5 in column order, and the key appended last becomes @p6 for
            // the WHERE.
            return Database.Execute("UPDATE APSUEVDT SET EstimatedValuationKey = @p0, ValuationSetupKey = @p1, UseArea = @p2, DeclaredValuation = @p3, "
                + "CalculatedValuation = @p4, Comments = @p5 WHERE EstimatedValuationDetailKey = @p6", Values(EstimatedValuationDetailKey));
        }

        public Result DeleteEstimatedValuationDetail()
        {
            return Database.Execute("DELETE FROM APSUEVDT WHERE EstimatedValuationDetailKey = @p0", EstimatedValuationDetailKey);
        }

        /// <summary>Takes a stored row, and loads the setup that it names.</summary>
        internal Result Fill(Dictionary<string, object> row)
        {
            PropertyPath.SetAll(this, row);
            // ValuationSetup.LoadByKey reads by the ValuationSetupKey that the row has just set.
            return ValuationSetup.LoadByKey();
        }

        private object[] Values(params object[] more)
        {
            // Each value is bound to @p0, @p1 and onward by position, so this order must match the
            // column lists of the INSERT and the UPDATE.
            List<object> values = new List<object> { EstimatedValuation.EstimatedValuationKey, ValuationSetup.ValuationSetupKey, UseArea,
                DeclaredValuation, CalculatedValuation, Comments };
            values.AddRange(more);
            return values.ToArray();
        }
    }

    public interface IEstimatedValuationDetailCollection : IComponent, IEnumerable
    {
        /// <summary>The key of the estimate whose details Load reads.</summary>
        int EstimatedValuation { get; set; }

        Result Load();
        void Add(IEstimatedValuationDetail detail);
    }

    public class EstimatedValuationDetailCollection : List<IEstimatedValuationDetail>, IEstimatedValuationDetailCollection
    {
        public int EstimatedValuation { get; set; }

        /// <summary>Reads the stored details of the estimate in place of those held.</summary>
        public Result Load()
        {
            // Cleared first, so a second Load replaces the held details rather than adding
            // duplicates.
            Clear();
            // Starts at Success, so an estimate with no stored details returns Success with an
            // empty list.
            Result ret = Result.Success;
            foreach (Dictionary<string, object> row in Database.Select("SELECT * FROM EstimatedValuationDetail "
                + "WHERE \"EstimatedValuation.EstimatedValuationKey\" = @p0 ORDER BY EstimatedValuationDetailKey", EstimatedValuation))
            {
                EstimatedValuationDetail detail = new EstimatedValuationDetail();
                // Each detail's setup load is joined into the result with +=, and the detail is
                // kept even when that load fails.
                ret += detail.Fill(row);
                Add(detail);
            }
            return ret;
        }
    }
}
