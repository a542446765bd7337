/*
 * Plain data holders for a points accumulation result (balances, issued coupons and an approval
 * number) and for an error carrying a code and a message; they hold no logic.
 */
using System.Collections.Generic;

namespace IOTControl
{
    public class RootObjectAcumulacion
    {
        public MainBalanceAcumulacion mainBalance { get; set; }
        /// <summary>
        /// Elements are typed as object, so each coupon's shape is left open.
        /// </summary>
        public List<object> issuedCoupons { get; set; }
        public string approbationNumber { get; set; }
    }

    public class MainBalanceAcumulacion
    {
        public int pointsBalance { get; set; }
        public int pointsEarned { get; set; }
        public int bonusPointsEarned { get; set; }
        public int pointsBurned { get; set; }
    }

    public class ErrorAcumulacion
    {
        public string errorCode { get; set; }
        public string errorMsg { get; set; }
    }
}
