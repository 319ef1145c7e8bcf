/*
 * Unannotated holder for one market move, with code, date and time as strings plus price and
 * scope.
 */
namespace Privovex.Models
{
    public class MarketDriftDetail
    {
        public string Coding { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public float Price { get; set; }
        public float Scope { get; set; }
    }
}
