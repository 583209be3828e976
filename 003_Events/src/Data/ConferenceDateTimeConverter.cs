/*
 * Json.NET converter for DateTime and DateTime? that brings every date it reads to UTC and writes
 * dates marked as UTC. ReadJson accepts the reader's token as an offset value, a date or a string.
 * Dates without an offset go to ToUtc, which looks up the registered conference time zone on each
 * call.
 */
using System;
using System.Globalization;
using Events.Services.Update.Transport;
using Events.Utils;
using Newtonsoft.Json;

namespace Events.Data
{
    /// <summary>
    /// Reads the server's dates as UTC. A date without an offset is the conference's local time,
    /// converted with the conference time zone that the update registered
    /// (TimeZoneUpdateTransport); without one it is taken as UTC. Dates are written as UTC.
    /// </summary>
    public sealed class ConferenceDateTimeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null is accepted only for DateTime?; a plain DateTime target throws.
            if (reader.TokenType == JsonToken.Null)
            {
                if (objectType == typeof(DateTime))
                    throw new JsonSerializationException("Null is not a valid date");
                return null;
            }
            // An offset value carries its own offset, so its UTC instant is taken directly.
            if (reader.Value is DateTimeOffset)
                return ((DateTimeOffset)reader.Value).UtcDateTime;

            // RoundtripKind keeps the zone marker: a string ending in Z parses as Utc, one with an
            // offset as Local, and one with no marker as Unspecified.
            var value = reader.Value is DateTime
                ? (DateTime)reader.Value
                : DateTime.Parse(Convert.ToString(reader.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return ToUtc(value);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                writer.WriteValue(DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc));
        }

        private static DateTime ToUtc(DateTime value)
        {
            switch (value.Kind)
            {
                case DateTimeKind.Utc:
                    return value;
                case DateTimeKind.Local:
                    return value.ToUniversalTime();
                default:
                    // Unspecified means conference local time: with a conference zone of UTC+3,
                    // 10:00 becomes 07:00 UTC. With no zone resolved, the clock value is kept and
                    // only marked UTC.
                    TimeZoneUpdateTransport transport;
                    if (MvxUtils.SafeTryResolve(out transport) && transport.TimeZone != null)
                        return TimeZoneInfo.ConvertTimeToUtc(value, transport.TimeZone);
                    return DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }
        }
    }
}
