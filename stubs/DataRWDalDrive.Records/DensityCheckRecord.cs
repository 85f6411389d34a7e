// Stand-in for the maker's DataRWDalDrive.Records.DensityCheckRecord: one row of the density-check table.
using System;

namespace DataRWDalDrive.Records
{
    public partial class DensityCheckRecord
    {
        public int Id { get; set; }
        public int CheckCalAlg { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime UpdateTime { get; set; }
        public bool IsCustomerSpec { get; set; }
        public bool IsVerificationOne4 { get; set; }
        public bool IsVerificationOne5 { get; set; }
        public bool IsVerificationTwo4 { get; set; }
        public bool IsVerificationTwo5 { get; set; }
        public bool IsVerificationThree0 { get; set; }
        public bool IsVerificationThree55 { get; set; }
        public bool IsVerificationFour { get; set; }
        public bool IsVerificationFive4 { get; set; }
        public bool IsVerificationFive5 { get; set; }
        public bool IsVerificationSix5 { get; set; }
        public bool IsVerificationSeven4 { get; set; }
        public bool IsVerificationSeven5 { get; set; }
        public bool IsVerificationEight5 { get; set; }
        public bool Result { get; set; }
        public float ScanRetDist { get; set; }
        public string BoxSN { get; set; }
        public string ProductSN { get; set; }
        public string TipType { get; set; }
        public string TipSN { get; set; }
        public string Check { get; set; }
        public string Code { get; set; }
    }
}
