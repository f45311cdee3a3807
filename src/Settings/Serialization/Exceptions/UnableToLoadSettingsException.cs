/*
 * Groups several load failures into one AggregateException, keeping each error in InnerExceptions.
 */
using System;
using System.Collections.Generic;

namespace Lorvalor.Platform.Configuration.Settings.Serialization.Exceptions
{
    public class UnableToLoadSettingsException : AggregateException
    {
        public UnableToLoadSettingsException(IEnumerable<Exception> resultErrors) : base(resultErrors)
        {
        }
    }
}
