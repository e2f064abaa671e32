/*
 * A table row is a dictionary from string keys to object values of any type.
 */
namespace ElbeRix.Flow.Communication.DC.Portal.Models
{
#pragma warning disable

    using System.Collections.Generic;

    public class RowViewModel : Dictionary<string, object>
    {
    }

#pragma warning restore
}
