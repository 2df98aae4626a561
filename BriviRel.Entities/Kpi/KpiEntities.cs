using System;
using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>A driver's scores of each day of a period (the month screens), asked for the signed-in user's driver or another driver.</summary>
    public class KpiDriverPointMeDataByMonthRequest
    {
        /// <summary>dd/MM/yyyy.</summary>
        public string FromDate { get; set; }

        /// <summary>dd/MM/yyyy.</summary>
        public string ToDate { get; set; }

        /// <summary>1 Vietnamese, 2 English.</summary>
        public int LanguageId { get; set; }

        /// <summary>The signed-in user; the server answers for its driver unless DriverID is given.</summary>
        public Guid UserID { get; set; }

        /// <summary>0: the signed-in user's driver.</summary>
        public int DriverID { get; set; }
    }

    /// <summary>A driver's scores over a period: the whole period's, and one ChartData per day with trips.</summary>
    public class KpiDriverPointMeDataByMonthResponse
    {
        public int DriverId { get; set; }

        public string DriverName { get; set; }

        public double RankScore { get; set; }

        public string SummaryRankName { get; set; }

        public double SafeScore { get; set; }

        public string SafeRankName { get; set; }

        public double EcoScore { get; set; }

        public string EcoRankName { get; set; }

        public List<ChartData> Datas { get; set; } = new List<ChartData>();
    }

    /// <summary>A driver's scores of one day.</summary>
    public class ChartData
    {
        public DateTime Date { get; set; }

        public int DayInMonth => Date.Day;

        public double RankScore { get; set; }

        public string SummaryRankName { get; set; }

        public double SafeScore { get; set; }

        public double EcoScore { get; set; }
    }

    /// <summary>The ranking of a company's drivers over a period.</summary>
    public class KpiDriverRankDataByMonthRequest
    {
        public int CompanyID { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        /// <summary>Empty: every driver of the company.</summary>
        public string[] UserIDs { get; set; }
    }

    /// <summary>One driver's place in the ranking, best score first.</summary>
    public class KpiDriverRankDataByMonthResponse
    {
        public int DriverId { get; set; }

        public string DriverName { get; set; }

        public double AverageScore { get; set; }

        public string AverageRank { get; set; }

        /// <summary>The place in the list, set by the app.</summary>
        public int STT { get; set; }

        /// <summary>Whether the row offers to open the driver's scores, set by the app.</summary>
        public bool IsVisibleViewButton { get; set; }
    }
}

namespace BriviRel.Entities
{
    /// <summary>A driver's scores of a day, criterion by criterion.</summary>
    public class KpiDriverDataByDayRequest
    {
        public int DriverID { get; set; }

        /// <summary>dd/MM/yyyy.</summary>
        public string FromDate { get; set; }

        /// <summary>dd/MM/yyyy.</summary>
        public string ToDate { get; set; }

        /// <summary>1 Vietnamese, 2 English.</summary>
        public int LanguageID { get; set; }
    }

    /// <summary>The day's score and rank (empty on a day with no trips), and the criteria of each type.</summary>
    public class KpiDriverDataByDayResponse
    {
        public string TotalScore { get; set; }

        public string TotalRank { get; set; }

        public List<EvaluationsByType> EvaluationsByType { get; set; } = new List<EvaluationsByType>();
    }

    /// <summary>The criteria of a type (EvaluationType: safe or economical driving), with the type's score and rank.</summary>
    public class EvaluationsByType
    {
        public int TypeId { get; set; }

        public string TotalScore { get; set; }

        public string TotalRank { get; set; }

        public List<Evaluation> Evaluations { get; set; } = new List<Evaluation>();
    }

    /// <summary>A criterion's score, its rank and what the driver did (Comment).</summary>
    public class Evaluation
    {
        public string Name { get; set; }

        public string Score { get; set; }

        public string NameRank { get; set; }

        public string Comment { get; set; }

        /// <summary>The rank order (0 best to 5) the company sets as its standard.</summary>
        public int OrderDisPlay { get; set; }

        /// <summary>The rank order the driver reached.</summary>
        public int? OrderDisPlayActual { get; set; }
    }
}

namespace BriviRel.Entities
{
    /// <summary>The KPI overview of the signed-in user's driver on a day or a month.</summary>
    public class KpiDriverPointDataByGeneralRequest
    {
        /// <summary>dd/MM/yyyy.</summary>
        public string FromDate { get; set; }

        /// <summary>dd/MM/yyyy.</summary>
        public string ToDate { get; set; }

        /// <summary>1 Vietnamese, 2 English.</summary>
        public int LanguageID { get; set; }

        /// <summary>The signed-in user, whose driver the server answers for.</summary>
        public Guid UserID { get; set; }
    }

    /// <summary>The driver's score and rank of the period and the behaviours counted, most first.</summary>
    public class KpiDriverPointDataByGeneralResponse
    {
        public int DriverId { get; set; }

        public string DriverName { get; set; }

        public string TotalScore { get; set; }

        public string TotalRank { get; set; }

        public List<ViolateInfo> ViolateInfos { get; set; } = new List<ViolateInfo>();
    }

    /// <summary>A behaviour and how many times the driver did it; Width is its bar's, set by the app.</summary>
    public class ViolateInfo : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }

        public int Value { get; set; }

        public double ValueDisplay { get; set; }

        private double width;
        public double Width
        {
            get => width;
            set
            {
                width = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Width)));
            }
        }
    }

    /// <summary>The driver's newest alerts, shown on the KPI overview.</summary>
    public class KpiDriverAlertDataByGeneralRequest
    {
        public Guid UserID { get; set; }

        public int CompanyID { get; set; }

        public int DriverId { get; set; }
    }

    /// <summary>A driving tip with its recording; STT, IsPlaying and IsEnabled are set by the app.</summary>
    public class KpiDriverTutorialDataByGeneralResponse : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public int STT { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string SoundPath { get; set; }

        private bool isPlaying;
        public bool IsPlaying
        {
            get => isPlaying;
            set
            {
                isPlaying = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(IsPlaying)));
            }
        }

        private bool isEnabled = true;
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(IsEnabled)));
            }
        }
    }
}
