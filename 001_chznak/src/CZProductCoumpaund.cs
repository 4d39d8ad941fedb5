/*
 * Holds a compound product's name, its measure before and after, and an integer cost, and labels
 * it by name alone.
 */
using Ginger.Reports;
using GingerCore;
using Newtonsoft.Json.Linq;

namespace chznak
{
    public class CZProductCoumpaund : CZObject
    {

        public string name { get; set; }

        public string measure { get; set; }

        public string measure_before { get; set; }
        
        public string measure_after { get; set; }

        public int cost { get; set; }

        public override string GetDisplayName()
        {
            return this.name;
        }
    }

}
