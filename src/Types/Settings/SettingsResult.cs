/*
 * The outcome of a settings load: a success flag and the collected exceptions. The exception list
 * can be non-empty even when OK is true.
 */
using System;
using System.Collections.Generic;

namespace Lorvalor.Platform.Configuration.Types.Settings
{
    public class SettingsResult
    {
        public bool OK { get; private set; }
        public List<Exception> Errors { get; private set; }

        public SettingsResult(bool ok, List<Exception> errors)
        {
            OK = ok;
            Errors = errors;
        }
    }
}
