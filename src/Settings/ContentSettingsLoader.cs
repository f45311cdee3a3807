/*
 * Turns a complete settings string into a ContentSettings object and logs problems instead of
 * throwing them to the caller. Load HTML-decodes the text and passes it to LoadContentSettings.
 * That method parses the main source with ContentSettingsJsonParser, gathers every error into one
 * list and picks the overwrite settings that go with the result. The returned wrapper carries the
 * settings, their source, the chosen overwrite and its source, an OK flag and the errors. Load
 * keeps only the settings and reports the errors as warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Lorvalor.Platform.Common.Interfaces;
using Lorvalor.Platform.Common.Shared;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Parser;
using Lorvalor.Platform.Configuration.Types;
using Lorvalor.Platform.Configuration.Types.Content;
using Lorvalor.Platform.Configuration.Types.Settings;

namespace Lorvalor.Platform.Configuration.Settings
{
    internal class ContentSettingsLoader
    {
        /// <summary>
        /// Every log call goes through ?., so a null logger only silences output.
        /// </summary>
        private readonly INiceLogger _logger;

        public ContentSettingsLoader(INiceLogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returns null when the source is empty or yields no settings. Errors collected during a
        /// successful parse are still logged here, as warnings.
        /// </summary>
        internal ContentSettings Load(string completeSettStr)
        {
            // Entities such as &quot; are turned back into plain characters before JSON parsing.
            // With a null default source and an empty overwrite source, only the main source is
            // used, along with any overwrite embedded in it.
            var csr = LoadContentSettings(HttpUtility.HtmlDecode(completeSettStr), null, string.Empty, _logger);

            if (csr?.Result?.Errors != null)
            {
                foreach (var exception in csr.Result.Errors)
                {
                    _logger?.Warning(this, exception, "Complete settings loading problem");
                }
            }

            return csr?.Settings;
        }

        /// <summary>
        /// Sources are handled in this order: main, then default, then overwrite. ok becomes true
        /// only when the main source yields settings, so an overwrite alone never makes the result
        /// succeed.
        /// </summary>
        private SettingsResultWithValue<ContentSettings> LoadContentSettings(string source, string defaultSource, string overwriteSource, INiceLogger logger)
        {
            var ok = false;
            var errors = new List<Exception>();
            ContentSettings contentSettings = null;
            ContentSettings contentSettingsOverwrite = null;
            var contentSettingsSource = source;
            ContentSettings contentSettingsOverWriteFromComplete = null;
            var contentSettingsOverwriteSource = overwriteSource;
            ContentSettings overWriteToSet = null;
            var overWriteSourceToSet = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(source))
                {
                    var settings = new ContentSettingsJsonParser(logger).Parse(source);
                    if (settings.Result != null && settings.Result.OK)
                    {
                        try
                        {
                            // Logs the id and name of each module's content. The try/catch stops a
                            // module without content from failing the load. ForEach stops at the
                            // first failure, so the modules after it are not logged, and only the
                            // single fallback message appears.
                            settings.Settings.Media.ForEach((li) => { _logger?.Info(this, "Obsah : " + li.Content.Id +" - "+ li.Content.Name); });
                        }
                        catch
                        {
                            _logger?.Info(this, "Nepodarilo se zjistit ID aktualniho obsahu");
                        }

                        contentSettings = settings.Settings;
                        contentSettingsSource = settings.Source;
                        // Errors are merged even when the parse reports OK, so problems from a
                        // successful parse still reach the caller.
                        errors = errors.Concat(settings.Result.Errors).ToList();
                        // An overwrite embedded in the complete settings keeps its own source and
                        // takes priority over the separate overwrite source.
                        if (settings.SettingsOverWrite != null)
                        {
                            contentSettingsOverWriteFromComplete = settings.SettingsOverWrite;
                            contentSettingsOverwriteSource = settings.SourceOverWrite;
                        }
                    }
                    else
                    {
                        if (settings.Result != null)
                        {
                            errors = errors.Concat(settings.Result.Errors).ToList();
                            for (var i = 0; i < settings.Result.Errors.Count; i++)
                            {
                                _logger?.Error(this, settings.Result.Errors[i], "Complete settings convert fail <" + (i + 1) + ">.");
                            }
                        }
                        else
                        {
                            _logger?.Error(this, "Chyba pri parsovani complete settings.");
                        }
                    }
                }
                else
                {
                    // An empty or null source is only logged. contentSettings stays null, so ok
                    // stays false and Load returns null.
                    _logger?.Warning(this, "Zdroj kompletniho nastaveni je prazdny.");
                }

                if (!string.IsNullOrEmpty(defaultSource))
                {
                    var tmpDefaultItems = contentSettings.MediaList;
                    var settings = new ContentSettingsJsonParser(_logger).Parse(defaultSource);
                    if (settings.Result != null && settings.Result.OK)
                    {
                        var tmp = settings.Settings;
                    }
                    else
                    {
                        errors = errors.Concat(settings.Result.Errors).ToList();
                        if (settings.Result != null)
                        {
                            for (var i = 0; i < settings.Result.Errors.Count; i++)
                            {
                                _logger?.Error(this, settings.Result.Errors[i], "Default Complete settings convert fail <" + (i + 1) + ">.");
                            }
                        }
                        else
                        {
                            _logger?.Error(this, "Chyba pri parsovani default complete settings.");
                        }
                    }
                }

                // The separate overwrite source is parsed only when the main settings carried no
                // overwrite.
                if (contentSettingsOverWriteFromComplete == null && !string.IsNullOrEmpty(overwriteSource))
                {
                    var settings = new ContentSettingsJsonParser(_logger).Parse(overwriteSource);
                    if (settings.Result != null && settings.Result.OK)
                    {
                        contentSettingsOverwrite = settings.Settings;
                    }
                    else
                    {
                        errors = errors.Concat(settings.Result.Errors).ToList();
                        if (settings.Result != null)
                        {
                            for (var i = 0; i < settings.Result.Errors.Count; i++)
                            {
                                _logger?.Error(this, settings.Result.Errors[i], "Overwrite Complete settings convert fail <" + (i + 1) + ">.");
                            }
                        }
                        else
                        {
                            _logger?.Error(this, "Chyba pri parsovani overwrite complete settings.");
                        }
                    }
                }

                // The embedded overwrite wins, otherwise the separately parsed one is used. If
                // there is neither, overWriteToSet stays null. With the separate source, the raw
                // overwriteSource string is reported as its source.
                if (contentSettingsOverWriteFromComplete != null)
                {
                    overWriteToSet = contentSettingsOverWriteFromComplete;
                    overWriteSourceToSet = contentSettingsOverwriteSource;
                }
                else
                {
                    overWriteToSet = contentSettingsOverwrite;
                    overWriteSourceToSet = overwriteSource;
                }

                if (contentSettings != null)
                {
                    ok = true;
                }
            }
            catch (Exception e)
            {
                // Settings and errors gathered before the exception are still returned, so a
                // result can hold settings while OK is false.
                ok = false;
                errors.Add(e);
                _logger?.Error(this, e, "Nepodarilo se rozparsovat settings. Spatny format, nebo chyba v parseru.");
            }

            return new SettingsResultWithValue<ContentSettings>(contentSettings, contentSettingsSource, overWriteToSet, overWriteSourceToSet, new SettingsResult(ok, errors));
        }
    }
}
