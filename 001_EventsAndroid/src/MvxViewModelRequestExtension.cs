/*
 * Turns an MvxViewModelRequest into one string and back, so a navigation request can be carried as
 * text. Serialize writes the parameter and presentation dictionaries to strings with
 * MvxStringDictionaryWriter, then nests them with the type and requester fields in an outer
 * dictionary. DeserializeViewModelRequest parses the outer dictionary, then each nested one, and
 * rebuilds the request. The two methods must agree on the five keys Type, By, Info, Params and
 * Pres, and reading fails through SafeGetValue if any key is absent.
 */
using System;
using System.Collections.Generic;
using Cirrious.CrossCore.Exceptions;
using Cirrious.MvvmCross.Parse.StringDictionary;
using Cirrious.MvvmCross.ViewModels;
using Events.ViewModels;

namespace Events.Android
{
    public static class MvxViewModelRequestExtension
    {
        public static string Serialize(this MvxViewModelRequest toSerialise)
        {
            var innerSerializer = new MvxStringDictionaryWriter();

            var externalDictionary = new Dictionary<string, string>();

            // Only the full type name is stored, so reading it back works only for types in the
            // assembly searched during deserialization.
            externalDictionary["Type"] = toSerialise.ViewModelType.FullName;
            // A request with no RequestedBy is written with a default MvxRequestedBy, so the By
            // and Info keys are always present for the reader.
            var requestedBy = toSerialise.RequestedBy ?? new MvxRequestedBy();
            // The enum is stored as its integer text, for example a member with value 2 becomes
            // "2", and int.Parse plus a cast turn it back when reading.
            externalDictionary["By"] = ((int) requestedBy.Type).ToString();
            externalDictionary["Info"] = requestedBy.AdditionalInfo;
            externalDictionary["Params"] = innerSerializer.Write(toSerialise.ParameterValues);
            externalDictionary["Pres"] = innerSerializer.Write(toSerialise.PresentationValues);

            return innerSerializer.Write(externalDictionary);
        }

        public static MvxViewModelRequest DeserializeViewModelRequest(string inputText)
        {
            var innerParser = new MvxStringDictionaryParser();

            var externalKeyValues = innerParser.Parse(inputText);

            var toReturn = new MvxViewModelRequest();

            var typeText = SafeGetValue(externalKeyValues, "Type");
            // Only the assembly containing MainMenuViewModel is searched; Assembly.GetType returns
            // null for an unknown name rather than throwing.
            toReturn.ViewModelType = typeof (MainMenuViewModel).Assembly.GetType(typeText);
            // int.Parse throws if the By value is not numeric text.
            toReturn.RequestedBy = new MvxRequestedBy
            {
                Type = (MvxRequestedByType) int.Parse(SafeGetValue(externalKeyValues, "By")),
                AdditionalInfo = SafeGetValue(externalKeyValues, "Info")
            };
            toReturn.ParameterValues = innerParser.Parse(SafeGetValue(externalKeyValues, "Params"));
            toReturn.PresentationValues = innerParser.Parse(SafeGetValue(externalKeyValues, "Pres"));

            return toReturn;
        }

        /// <summary>
        /// Returns the value for key, or throws MvxException naming the missing key, so a truncated
        /// or foreign string fails instead of giving a partly filled request.
        /// </summary>
        private static string SafeGetValue(IDictionary<string, string> dictionary, string key)
        {
            string value;
            if (!dictionary.TryGetValue(key, out value))
            {
                throw new MvxException("Dictionary missing required keyvalue pair for key {0}", key);
            }
            return value;
        }
    }
}
