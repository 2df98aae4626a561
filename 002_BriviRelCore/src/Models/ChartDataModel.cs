/*
 * A named integer value for a chart, filled by the constructor; both properties stay settable.
 */
namespace BriviRel.Core.Models
{
	public class ChartDataModel
	{
        public string Name { get; set; }
        public int Value { get; set; }

        public ChartDataModel(string name, int value)
        {
            Name = name;
            Value = value;
        }
    }
}
