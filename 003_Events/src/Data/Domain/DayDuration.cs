/*
 * Pairs a start time with an end time; nothing here checks their order.
 */
using System;
using Events.Components;
using Events.Domain.Entities;
using Events.Utils;
using Events.Services.Login;
using Cirrious.CrossCore;


using Events.Data.Domain;
namespace Events.Data.Domain
{
    public class DayDuration
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
