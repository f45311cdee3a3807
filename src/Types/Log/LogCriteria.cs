/*
 * Nests a Type enum of five log levels inside an otherwise empty LogCriteria class.
 */
using System;
using Lorvalor.Platform.Common;


namespace Lorvalor.Platform.Configuration.Types.Log
{
    public class LogCriteria
    {
        public enum Type
        {
            Fatal,
            Error,
            Warning,
            Debug,
            Info
        }
    }
}
