/*
 * Holds one name and integer pair for a chart. Each setter stores its value through the base
 * model's SetProperty.
 */
namespace BriviRel.Core.ViewModels
{
    public class AICamChartModel : BriviRel.Entities.BaseModel
    {
        public AICamChartModel()
        {
        }

        string name;
        public string Name
        {
            get => name;
            set { this.SetProperty(ref name, value); }
        }

        int value;
        public int Value
        {
            get => value;
            // Inside a setter, value is the incoming argument, so this.value is needed to reach
            // the field instead of assigning the argument to itself.
            set { this.SetProperty(ref this.value, value); }
        }
    }
}
