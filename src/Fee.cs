using System.Collections.Generic;

namespace Welririx.CDR
{
    public interface IFee
    {
        decimal TotalAmount { get; }
    }

    public class Fee : IFee
    {
        public string Description { get; set; }
        public decimal TotalAmount { get; set; }
    }

    /// <summary>
    /// The part of an application that every type shares: here, its fees.
    /// </summary>
    public class Application
    {
        public Application()
        {
            Fees = new List<IFee>();
        }

        public List<IFee> Fees { get; private set; }
    }
}
