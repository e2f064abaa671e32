/*
 * Empty view model with only a parameterless constructor; it holds no state.
 */
namespace ElbeRix.Portal.PortletPlugin.Table.Models
{
    public class AggregateViewModel
    {
        public AggregateViewModel()
        {
        }
    }
}
