/*
 * Holds an account's name and type as a struct with public fields.
 */
using System;

namespace Events.PlatformBridge
{
    public struct Account
    {
        public string Name;
        public AccountType Type;
    }
}
