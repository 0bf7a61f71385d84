using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CDR;

namespace Welririx.CDR.Use
{
    public interface IEstimatedValuation : IComponent
    {
        int EstimatedValuationKey { get; set; }
        string Name { get; set; }
        IApplType ApplicationType { get; }
        decimal DeclaredValuation { get; set; }
        decimal CalculatedValuation { get; set; }
        double UseArea { get; set; }
        string Comments { get; set; }
        /// <summary>True once the estimate is in storage: read by key, or added.</summary>
        bool IsLoaded { get; }
        IEstimatedValuationDetailCollection EstimatedValuationDetails { get; }

        Result LoadByKey();
        Result CopyFrom(IEstimatedValuation source);
        Result AddEstimatedValuation(bool bInMemory, IEstimatedValuationDetail detail);
        Result UpdateEstimatedValuation(bool bInMemory, int detailKey, IEstimatedValuationDetail detail);
        Result DeleteEstimatedValuation(bool bInMemory, int key);
        void CopyEstimatedValuationDetails(IUseApplication application);
    }

    /// <summary>
    /// A job estimate: a header (APSUEVAL, view EstimatedValuation) and its detail lines. With bInMemory the
    /// add, update and delete calls act on the details held here (by detail key); without it they act on
    /// storage.
    /// </summary>
    public class EstimatedValuation : IEstimatedValuation
    {
        private readonly EstimatedValuationDetailCollection m_Details = new EstimatedValuationDetailCollection();
        private int m_Key;

        public EstimatedValuation()
        {
            ApplicationType = new ApplType();
        }

        public int EstimatedValuationKey
        {
            get { return m_Key; }
            set { m_Key = value; m_Details.EstimatedValuation = value; }
        }

        public string Name { get; set; }
        public IApplType ApplicationType { get; private set; }
        public decimal DeclaredValuation { get; set; }
        public decimal CalculatedValuation { get; set; }
        public double UseArea { get; set; }
        public string Comments { get; set; }
        public bool IsLoaded { get; private set; }

        public IEstimatedValuationDetailCollection EstimatedValuationDetails
        {
            get { return m_Details; }
        }

        /// <summary>Reads the estimate of EstimatedValuationKey with its details.</summary>
        public Result LoadByKey()
        {
            List<Dictionary<string, object>> rows = Database.Select("SELECT * FROM EstimatedValuation WHERE EstimatedValuationKey = @p0", EstimatedValuationKey);
            if (rows.Count == 0)
                return Result.NoDataFound;
            PropertyPath.SetAll(this, rows[0]);
            IsLoaded = true;
            return m_Details.Load();
        }

        /// <summary>Copies the header values; the key, the loaded state and the details stay.</summary>
        public Result CopyFrom(IEstimatedValuation source)
        {
            Name = source.Name;
            ApplicationType = ((ApplType)source.ApplicationType).Clone();
            DeclaredValuation = source.DeclaredValuation;
            CalculatedValuation = source.CalculatedValuation;
            UseArea = source.UseArea;
            Comments = source.Comments;
            return Result.Success;
        }

        /// <summary>In memory: adds the detail. In storage: adds the estimate with all its details.</summary>
        public Result AddEstimatedValuation(bool bInMemory, IEstimatedValuationDetail detail)
        {
            if (bInMemory)
            {
                m_Details.Add(detail);
                return Result.Success;
            }

            int key;
            Result ret = Database.Execute(out key, "INSERT INTO APSUEVAL (Name, ApplicationTypeKey, DeclaredValuation, CalculatedValuation, UseArea, Comments) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", HeaderValues());
            if (!ret.IsSuccess)
                return ret;
            EstimatedValuationKey = key;
            IsLoaded = true;
            foreach (IEstimatedValuationDetail estDetail in m_Details)
            {
                estDetail.EstimatedValuation.EstimatedValuationKey = key;
                ret += estDetail.AddEstimatedValuationDetail();
            }
            return ret;
        }

        /// <summary>In memory: replaces the detail of detailKey. In storage: stores the header.</summary>
        public Result UpdateEstimatedValuation(bool bInMemory, int detailKey, IEstimatedValuationDetail detail)
        {
            if (!bInMemory)
            {
                return Database.Execute("UPDATE APSUEVAL SET Name = @p0, ApplicationTypeKey = @p1, DeclaredValuation = @p2, CalculatedValuation = @p3, "
                    + "UseArea = @p4, Comments = @p5 WHERE EstimatedValuationKey = @p6", HeaderValues(EstimatedValuationKey));
            }
            int index = m_Details.FindIndex(d => d.EstimatedValuationDetailKey == detailKey);
            if (index < 0)
                return Result.NoDataFound;
            m_Details[index] = detail;
            return Result.Success;
        }

        /// <summary>In memory: removes the detail of this key. In storage: removes the estimate of this key and its details.</summary>
        public Result DeleteEstimatedValuation(bool bInMemory, int key)
        {
            if (!bInMemory)
                return Database.Execute("DELETE FROM APSUEVAL WHERE EstimatedValuationKey = @p0", key);
            m_Details.RemoveAll(d => d.EstimatedValuationDetailKey == key);
            return Result.Success;
        }

        /// <summary>Adds a valuation to the application for each detail.</summary>
        public void CopyEstimatedValuationDetails(IUseApplication application)
        {
            foreach (IEstimatedValuationDetail detail in m_Details)
            {
                application.Valuations.Add(new Valuation
                {
                    ValuationSetup = detail.ValuationSetup,
                    UseArea = detail.UseArea,
                    CalculatedValuation = detail.CalculatedValuation
                });
            }
        }

        private object[] HeaderValues(params object[] more)
        {
            List<object> values = new List<object> { Name, ApplicationType.ApplicationTypeKey, DeclaredValuation, CalculatedValuation, UseArea, Comments };
            values.AddRange(more);
            return values.ToArray();
        }
    }
}
