/*
 * Maps each string key to a list of parsed entities.
 */
using System.Collections.Generic;
using Events.Domain.Entities;

namespace Events.Data.Process
{
    public class ParsedJsonContent : Dictionary<string, List<Entity>>
    {
   
    }
}
