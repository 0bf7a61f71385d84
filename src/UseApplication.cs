using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CDR;

namespace Welririx.CDR.Use
{
    public interface IValuation
    {
        IValuationSetup ValuationSetup { get; set; }
        double UseArea { get; set; }
        decimal CalculatedValuation { get; set; }

        void Clear();
    }

    /// <summary>
    /// A valuation of a use application: a setup, an area and the valuation worked out from them.
    /// </summary>
    public class Valuation : IValuation
    {
        public IValuationSetup ValuationSetup { get; set; }
        public double UseArea { get; set; }
        public decimal CalculatedValuation { get; set; }

        public void Clear()
        {
            ValuationSetup = null;
            UseArea = 0;
            CalculatedValuation = 0;
        }
    }

    public class ValuationCollection : IEnumerable
    {
        private readonly List<IValuation> m_Valuations = new List<IValuation>();

        /// <summary>Adds a copy, so that the caller may fill the same valuation again.</summary>
        public void Add(IValuation valuation)
        {
            m_Valuations.Add(new Valuation
            {
                ValuationSetup = valuation.ValuationSetup,
                UseArea = valuation.UseArea,
                CalculatedValuation = valuation.CalculatedValuation
            });
        }

        public IEnumerator GetEnumerator()
        {
            return m_Valuations.GetEnumerator();
        }
    }

    public interface IUseApplication : IComponent
    {
        /// <summary>Whether the application is read from storage; off where it is filled by hand.</summary>
        bool AutoLoad { get; set; }
        IApplType ApplicationType { get; set; }
        ValuationCollection Valuations { get; }
        Application Application { get; }

        Result EstimateFees(IEstimatedValuation estimate, bool bLoadEstimate);
    }

    /// <summary>
    /// A use application: its type, its valuations and its fees.
    /// </summary>
    public class UseApplication : IUseApplication
    {
        public UseApplication()
        {
            AutoLoad = true;
            ApplicationType = new ApplType();
            Valuations = new ValuationCollection();
            Application = new Application();
        }

        public bool AutoLoad { get; set; }
        public IApplType ApplicationType { get; set; }
        public ValuationCollection Valuations { get; private set; }
        public Application Application { get; private set; }

        /// <summary>
        /// Puts into Application.Fees a fee for each fee setup of the estimate's application type: its amount
        /// plus its rate times the total of the valuations. NoDataFound when the type has no fee setup.
        /// With bLoadEstimate, an estimate that is not loaded is read by its key first.
        /// </summary>
        public Result EstimateFees(IEstimatedValuation estimate, bool bLoadEstimate)
        {
            if (bLoadEstimate && !estimate.IsLoaded)
            {
                Result ret = estimate.LoadByKey();
                if (!ret.IsSuccess || ret.IsNoDataFound)
                    return ret;
            }

            decimal valuation = 0;
            foreach (IValuation item in Valuations)
                valuation += item.CalculatedValuation;

            Application.Fees.Clear();
            foreach (Dictionary<string, object> row in Database.Select("SELECT Description, FeeAmount, FeeRate FROM APSFEESU "
                + "WHERE ApplicationTypeKey = @p0 ORDER BY FeeSetupKey", estimate.ApplicationType.ApplicationTypeKey))
            {
                decimal amount = Convert.ToDecimal(row["FeeAmount"]) + Convert.ToDecimal(row["FeeRate"]) * valuation;
                Application.Fees.Add(new Fee { Description = (string)row["Description"], TotalAmount = Math.Round(amount, 2) });
            }
            return Application.Fees.Count == 0 ? Result.NoDataFound : Result.Success;
        }
    }
}
