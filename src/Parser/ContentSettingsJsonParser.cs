/*
 * Turns a content-settings JSON document into a ContentSettings object and also writes such
 * objects back to JSON. Parse splits an optional main/override pair, and ParseJsonSettingsNode
 * reads each node in a fixed order: info, hidden-content tasks, media, media and task modules, and
 * then the visual controller, whose screens resolve layouts and playlists through the recursive
 * GetContent. CreateTimeSwapPlaylist and CreateContentTasks expand scheduled tasks over the coming
 * seven days. GetContent records background modules in a field that ParseJsonSettingsNode appends
 * to the module list afterwards. Several fields carry state between these calls, so the per-node
 * order matters, and Compose and ComposeUSBConfig emit reduced JSON in the other direction.
 */
using Lorvalor.Platform.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Media;
using Lorvalor.Platform.Configuration.Converters;
using Lorvalor.Platform.Configuration.Enums.Paths;
using Lorvalor.Platform.Configuration.Interfaces;
using Lorvalor.Platform.Configuration.Settings;
using Lorvalor.Platform.Configuration.Types;
using Lorvalor.Platform.Configuration.Types.Behavior;
using Lorvalor.Platform.Configuration.Types.Content;
using Lorvalor.Platform.Configuration.Types.Log;
using Lorvalor.Platform.Configuration.Types.Schedule;
using Lorvalor.Platform.Configuration.Types.Settings;
using Lorvalor.Platform.Configuration.Types.Templates;
using Lorvalor.Platform.Configuration.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Lorvalor.Platform.Configuration.Confman;
using NAudio.CoreAudioApi;
using System.Web;


namespace Lorvalor.Platform.Configuration.Parser
{
    /// <summary>
    /// Instances keep per-parse state in fields. Parse and ParseJsonSettingsNode reset those
    /// fields, and GetContent and the schedule builders fill them, so two parses running at the
    /// same time on one instance would share the same lists.
    /// </summary>
    public class ContentSettingsJsonParser : ISettingsParser<Lorvalor.Platform.Configuration.Settings.ContentSettings>
    {
        /// <summary>
        /// Optional logger. Every use goes through ?., so with a null logger the errors that are
        /// only logged (hidden-content scan, priority parsing, playlist naming, Compose sections)
        /// are dropped.
        /// </summary>
        private readonly INiceLogger _logger;
        /// <summary>
        /// Media modules that GetContent creates for layout background images.
        /// ParseJsonSettingsNode replaces the list at the start of each node and appends its
        /// entries to the node's modules once the visual controller is read. GetContent checks it
        /// to keep the generated module ids unique.
        /// </summary>
        private List<MediaModuleSettings> _bgModules;
        /// <summary>
        /// Content tasks that CreateTimeSwapPlaylist collects for targets other than primary
        /// content swaps. Parse creates it only once, so when an override node is present both
        /// resulting ContentSettings receive this same list instance, holding both nodes' tasks.
        /// </summary>
        private List<ContentTaskSettings> _ctsList;
        /// <summary>
        /// Every scheduled task with its repeats expanded, as built by CreateContentTasks for a
        /// media module whose id contains main. Parse starts it empty, and a node with such a
        /// module replaces it.
        /// </summary>
        private List<ContentTaskSettings> _ctsListComplete;
        /// <summary>
        /// Behavior rules read from visualController.conditions. A new list is created each time a
        /// visualController node is read, and it is passed into that node's ContentSettings.
        /// </summary>
        private List<BehaviorSettings> _bhvList;

        /// <summary>
        /// Set by the hidden-content scan when a commonContent task's target contains hidden. While
        /// it is true, each valid media module gets a twin named hiddenPlayer, and mainLayout
        /// regions get zero-height twins that show that twin.
        /// </summary>
        private bool _hasHiddenContent;
        /// <summary>
        /// These hold the ref.type and ref.id of the last hidden-target task found; when several
        /// tasks match, the last one in the array wins.
        /// </summary>
        private string _hiddenType;
        private string _hiddenId;

        /// <summary>
        /// Only stores the logger and starts an empty background-module list. The task lists are
        /// created by Parse, and the other per-node state is set by ParseJsonSettingsNode before
        /// use.
        /// </summary>
        public ContentSettingsJsonParser(INiceLogger logger)
        {
            _logger = logger;

            _bgModules = new List<MediaModuleSettings>();
        }

        /// <summary>
        /// Reads the info node into SettingsInfo, first descending into main when the document is
        /// wrapped, so it accepts either the whole document or the main node. Info itself must
        /// exist, because its keys are indexed without a null check on info. Callers either check
        /// for it first or catch the exception. Missing scalar keys fall back to empty strings,
        /// default(DateTime) or a null update time.
        /// </summary>
        private SettingsInfo ParseSettingsInfo(JObject json)
        {
            if (json["main"] != null) json = (JObject)json["main"];
            string version = json["info"]["version"] == null ? string.Empty : ((JValue)json["info"]["version"]).Value.ToString();
            // created must hold a JSON date, because the cast expects a DateTime in JValue.Value.
            // JObject.Parse produces one by default for ISO-formatted date strings.
            DateTime created = json["info"]["created"] == null ? default(DateTime) : (DateTime)((JValue)json["info"]["created"]).Value;
            // A date with a UTC offset is read as kind Local and is already local time; a UTC or
            // unspecified one is converted.
            created = created.Kind == DateTimeKind.Local ? created : TimeZoneInfo.ConvertTimeFromUtc(created, TimeZoneInfo.Local);
            string source = json["info"]["source"] == null ? string.Empty : ((JValue)json["info"]["source"]).Value.ToString();
            if (json["info"]["device"] != null) ((JValue)json["info"]["device"]).Value.ToString();
            DateTime? updated = json["info"]["updateTimestamp"] == null ? default(DateTime?) : (DateTime?)((JValue)json["info"]["updateTimestamp"]).Value;
            // updateTimestamp follows the same rule as created. A value of kind Local is kept, any
            // other kind is treated as UTC and converted, and a missing key stays null.
            updated = updated.HasValue && updated.Value.Kind != DateTimeKind.Local ? TimeZoneInfo.ConvertTimeFromUtc(updated.Value, TimeZoneInfo.Local) : updated;
            // A missing location, name or city key becomes an empty string through the
            // null-conditional read.
            string location = ((JValue)json["info"]["location"])?.Value.ToString() ?? string.Empty;
            string name = ((JValue)json["info"]["name"])?.Value.ToString() ?? string.Empty;
            string city = ((JValue)json["info"]["city"])?.Value.ToString() ?? string.Empty;
            return new SettingsInfo(version, created, source, updated, location, name, city);
        }

        /// <summary>
        /// Vytvori objekt ContentSettings z json reprezentace.
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private Tuple<Lorvalor.Platform.Configuration.Settings.ContentSettings, SettingsResult> ParseJsonSettingsNode(JObject json)
        {
            #region NACTENI INFO
            // ok becomes true only when a visualController was built, no matter how many errors
            // were collected. The errors list gathers non-fatal problems. A malformed value that
            // throws outside the local try blocks, such as a non-integer percentage, escapes to
            // the caller of Parse.
            bool ok = false;

            List<Exception> errors = new List<Exception>();

            SettingsInfo info = null;
            // A missing info node is recorded as an error but does not stop the parse; info then
            // stays null in the result.
            if (json["info"] != null)
            {
                info = ParseSettingsInfo(json);
            }
            else
            {
                errors.Add(new Exception("Complete settings JSON neobsahuje uzel: info."));
            }
            // The flag is reset per node and then set again only if a task targets a hidden
            // display; the background modules are collected per node too.
            _hasHiddenContent = false;
            _bgModules = new List<MediaModuleSettings>();
            #endregion

            #region GENERATE HIDDEN CONTENT INFO
            // Scans commonContent.task before media and modules are read, because the media-module
            // loop and the mainLayout resolution both test _hasHiddenContent. An exception here,
            // such as a task without target or ref, is only logged, and the flag and hidden ids
            // keep whatever was set before it.
            try
            {
                JToken commonContent = json["commonContent"];
                if (commonContent != null)
                {
                    // A missing task array gives a null nullable enumerable, which is why HasValue
                    // guards the loop. Each element must be an object for the foreach cast.
                    var hiddenTasks = ((JArray)commonContent["task"])?.Children();
                    if (hiddenTasks.HasValue)
                    {
                        foreach (JObject k in hiddenTasks.Value)
                        {
                            // The test lower-cases the target, so any target containing hidden in
                            // any letter case counts, e.g. display1.Hidden.
                            if (((JValue)k["target"]).Value.ToString().ToLower().Contains("hidden"))
                            {
                                _hasHiddenContent = true;
                                _hiddenId = ((JValue)k["ref"]["id"]).Value.ToString();
                                _hiddenType = ((JValue)k["ref"]["type"]).Value.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger?.Error(this, ex);
            }
            #endregion
            #region NACTENI MEDIA KONTENTU
            // Media, playlist, layout and task arrays all come from commonContent. When
            // commonContent is absent, playlist, layout and task stay null, so GetContent resolves
            // no layouts or playlists and the schedule builders see no tasks.
            List<MediumSettings> media = new List<MediumSettings>();
             JArray playlist = null;
             JArray layout = null;
             JArray task = null;
            if (json["commonContent"] != null)
            {
                // When commonContent exists it must contain a medium array, because the foreach
                // casts it without a null check.
                foreach (JObject c in (JArray)json["commonContent"]["medium"])
                {
                    string id = c["id"] != null ? ((JValue)c["id"]).Value.ToString() : string.Empty;
                    string name = c["name"] != null ? ((JValue)c["name"]).Value.ToString() : string.Empty;
                    string filename = c["filename"] != null ? ((JValue)c["filename"]).Value.ToString() : string.Empty;
                    Uri uri = null;
                    if (c["url"] != null && !string.IsNullOrEmpty(((JValue)c["url"]).Value.ToString()))
                    {
                        string _uri = ((JValue)c["url"]).Value.ToString();
                        if (!_uri.Contains("://"))
                            _uri = "http://" + _uri;
                        Uri.TryCreate(_uri, UriKind.RelativeOrAbsolute, out uri);
                        if (uri == null)
                        {
                            filename = _uri;
                        }
                    }
                    string hash = "";
                    string mimetype = c["type"] != null ? ((JValue)c["type"]).Value.ToString() : string.Empty;
                    // A missing stretching key gives Stretch.None, which lets a media module's own
                    // stretching replace it later.
                    System.Windows.Media.Stretch stretch = c["stretching"] != null ? this.GetStretching(((JValue)c["stretching"])) : Stretch.None;
                    // Transparency and volume arrive as whole percentages and are stored as
                    // fractions, so 40 becomes 0.4. An empty or missing value gives transparency
                    // 0.0 and full volume 1.0. A non-integer such as 40.5 makes int.Parse throw.
                    double transparency = c["transparency"] != null && !string.IsNullOrEmpty(((JValue)c["transparency"]).Value.ToString()) ? int.Parse(((JValue)c["transparency"]).Value.ToString()) / 100.0 : 0.0;
                    // playLength is a nested object read by GetPlayLength; the md5 token is kept
                    // as its JSON text.
                    PlayLength length = c["playLength"] != null ? this.GetPlayLength(((JObject)c["playLength"])) : null;
                    string md5 = c["md5"] != null ? c["md5"].ToString() : null;
                    double volume = c["volume"] != null && !string.IsNullOrEmpty(((JValue)c["volume"]).Value.ToString()) ? int.Parse(((JValue)c["volume"]).Value.ToString()) / 100.0 : 1.0;

                    // NACTENI PARAMETRU
                    SettingsParameters paramsDict = ParseParams(c["params"]);
                    // NACTENI OTEVRENYCH POZIC
                    List<string> allowedOpenings = null;

                    #region TVORBA MEDIUM OBJEKTU
                    // The five listed stream, web and TV mime types are accepted on their type
                    // alone, so they may lack an id and a url. Every other medium needs an id, a
                    // Uri and a mime type; without them it is dropped and an error names the
                    // missing parts.
                    if (!string.IsNullOrEmpty(mimetype) && (mimetype.Equals("application/vlc") || mimetype.Equals("application/x-lorvalor-stream") || mimetype.Equals("application/x-http-stream") || mimetype.Equals("application/x-lorvalor-web-html") || mimetype.Equals("application/x-lorvalor-sattv")))
                    {
                        MediumSettings medSett = new MediumSettings(id, name, filename, uri, hash, mimetype, stretch, transparency, length, allowedOpenings, volume, paramsDict, md5);
                        media.Add(medSett);
                    }
                    else if (!string.IsNullOrEmpty(id) && uri != null && !string.IsNullOrEmpty(mimetype))
                    {
                        MediumSettings medSett = new MediumSettings(id, name, filename, uri, hash, mimetype, stretch, transparency, length, allowedOpenings, volume, paramsDict, md5);
                        media.Add(medSett);
                    }
                    else
                    {
                        // The error lists each missing piece, e.g. a medium with neither url nor
                        // type reports url, mimetype.
                        List<string> baddies = new List<string>();
                        if (string.IsNullOrEmpty(id)) baddies.Add("ID");
                        if (uri == null) baddies.Add("url");
                        if (string.IsNullOrEmpty(mimetype)) baddies.Add("mimetype");
                        try
                        {
                            errors.Add(new Exception("Complete Settings JSON - Medium " + id + " nebylo pridano (" + (uri?.OriginalString ?? "(no url)") + "). Nezadano " + string.Join(", ", baddies.ToArray()) + "."));
                        }
                        catch
                        {
                            errors.Add(new Exception("Complete Settings JSON - Medium " + id + " nebylo pridano. Nezadano " + string.Join(", ", baddies.ToArray()) + "."));
                        }
                    }
                    #endregion
                }
                // These arrays are kept as raw JSON. GetContent and the schedule builders look
                // entries up in them by id when needed.
                playlist = (JArray)json["commonContent"]["playlist"];
                layout = (JArray)json["commonContent"]["layout"];
                task = (JArray)json["commonContent"]["task"];
            }
            #endregion

            #region NACTENI MODULU
            // modulesTask collects shutdown, screen-standby and restart tasks. logParams is filled
            // only by a main media module that has a log node.
            List<MediaModuleSettings> modules = new List<MediaModuleSettings>();
            List<TaskSettings> modulesTask = new List<TaskSettings>();
            LogParams logParams = null;
            if (json["module"] != null)
            {
                // NACTENI MEDIA MODULU
                if (json["module"]["media"] != null)
                {
                    // Media modules are processed in array order, and that order matters. A
                    // module's stretching is written into the shared media list before its own
                    // content is resolved. It therefore affects this module and later ones, but
                    // not the contents already built for earlier modules.
                    foreach (JObject n in (JArray)json["module"]["media"])
                    {
                        string id = n["id"] != null ? ((JValue)n["id"]).Value.ToString() : string.Empty;
                        string type = n["type"] != null ? ((JValue)n["type"]).Value.ToString() : string.Empty;

                        // NACTENI VELIKOSTI STRANY                  
                        if (n["stretching"] != null)
                        {
                            // nasetujeme stejnou velikost strany, pokud je potreba, tak se zmeni nize na zaklade nastaveni
                            for (int i = 0; i < media.Count; i++)
                            {
                                MediumSettings cMedia = media[i];
                                // Only media whose stretch is still None take the module's value,
                                // so the first module with stretching settles them. For example, a
                                // medium with stretching default becomes None and then takes fill
                                // from the module. The list slot is overwritten with the result of
                                // ReplaceStretch.
                                if (cMedia.Stretch == Stretch.None)
                                {
                                    System.Windows.Media.Stretch stretch = this.GetStretching(((JValue)n["stretching"]));
                                    media[i] = cMedia.ReplaceStretch(stretch);
                                }
                            }
                        }

                        #region NACTENI PLAY LENGTH
                        // NACTENI GLOBALNI HLASITOSTI
                        double volume = n["volume"] != null && !string.IsNullOrEmpty(((JValue)n["volume"]).Value.ToString()) ? int.Parse(((JValue)n["volume"]).Value.ToString()) / 100.0 : 1.0;
                        // NACTENI GLOBALNI TRANSPARENCY
                        double transparency = n["transparency"] != null && !string.IsNullOrEmpty(((JValue)n["transparency"]).Value.ToString()) ? int.Parse(((JValue)n["transparency"]).Value.ToString()) / 100.0 : 0.0;

                        #endregion

                        #region NACTENI VYCHOZIHO NASTAVENI
                        // content.type and content.id name the module's default content. When
                        // either is empty, GetContent builds a SimpleContentSettings with no
                        // content. If the module is otherwise valid, an error is added further
                        // down.
                        string defaultContentType = (n["content"] != null && n["content"]["type"] != null) ? ((JValue)n["content"]["type"]).Value.ToString() : string.Empty;
                        string defaultContentId = (n["content"] != null && n["content"]["id"] != null) ? ((JValue)n["content"]["id"]).Value.ToString() : string.Empty;
                        PlayLength defaultPlayLength = (n["playLength"] != null) ? this.GetPlayLength(((JObject)n["playLength"])) : null;
                        // innerSettings is a nested name/value tree built by CreateInnerSettings.
                        SettingsNode innerSettings = (n["innerSettings"] != null) ? CreateInnerSettings(((JObject)n["innerSettings"])) : null;
                        #endregion

                        #region GENEROVANI CASOVE VYMEN
                        // v pripade hlavni kolekce vyvoláme speciální metodu, která si vytvoří plán předefinování obsahu
                        IContentStructureSettings<MediumSettings> dContent = null;
                        // A module whose id contains main, such as mainPlayer, has its default
                        // content wrapped with the task schedule, and its tasks are also expanded
                        // into _ctsListComplete. Any other id resolves its content directly.
                        if (id.Contains("main"))
                        {
                            string devicename = null;
                            if (json != null && json["info"] != null && json["info"]["name"] != null)
                            {
                                // The device name is the info.name value. CreateTimeSwapPlaylist
                                // compares it with each task's name to pick a per-device default
                                // content.
                                devicename = ((JValue)(json["info"]["name"])).ToString();
                            }
                            // Both calls get the same arguments, but only CreateTimeSwapPlaylist
                            // adds to _ctsList, while CreateContentTasks returns its own list.
                            // Each reads the task array on its own, so every task reference is
                            // resolved through GetContent by both calls.
                            dContent = CreateTimeSwapPlaylist<MediumSettings>(defaultContentType, defaultContentId, media, layout, playlist, media, task, devicename);
                            _ctsListComplete = CreateContentTasks<MediumSettings>(defaultContentType, defaultContentId, media, layout, playlist, media, task, devicename);

                            // A log node with a type also needs an integer frequency, or int.Parse
                            // throws; apikey is optional.
                            if (n["log"] != null && !n["log"].ToString().Equals(string.Empty) && n["log"]["type"] != null)
                            {
                                int logfreq = int.Parse(((JValue)n["log"]["frequency"]).ToString());
                                string logtype = ((JValue)n["log"]["type"]).ToString();
                                string logapi = ((JValue)n["log"]["apikey"])?.ToString();
                                logParams = new LogParams(logtype, logapi, logfreq);
                            }
                        }
                        // jinak standardni zpusob
                        else
                        {
                            // Non-main modules ignore the task schedule. contents and media are
                            // both the shared media list, so ids are matched against media.
                            dContent = GetContent<MediumSettings>(defaultContentType, defaultContentId, null, null, null, null, 0, 1, media: media, templates: layout, schedules: playlist, contents: media);
                        }

                        #endregion

                        #region TVORBA MEDIA MODUL OBJEKTU
                        // A module needs an id and a type to be added. A missing default content
                        // only adds an error; the module is kept with the empty content built
                        // above.
                        if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(type))
                        {
                            MediaModuleSettings mediaModule = new MediaModuleSettings(type, id, innerSettings, dContent, defaultPlayLength, null, transparency, volume);
                            modules.Add(mediaModule);
                            // The hidden twin reuses this module's type, inner settings, play
                            // length, transparency and volume, but its content is the hidden
                            // task's ref. Its id hiddenPlayer is what the zero-height mainLayout
                            // regions point to. Each valid media module adds its own twin.
                            if (_hasHiddenContent)
                            {
                                dContent = GetContent<MediumSettings>(_hiddenType, _hiddenId, null, null, null, null, 0, 1, contents: media, media: media, templates: layout, schedules: playlist);
                                mediaModule = new MediaModuleSettings(type, "hiddenPlayer", innerSettings, dContent, defaultPlayLength, null, transparency, volume);
                                modules.Add(mediaModule);
                            }
                            if (string.IsNullOrEmpty(defaultContentType) || string.IsNullOrEmpty(defaultContentId))
                            {
                                List<string> baddies = new List<string>();
                                if (string.IsNullOrEmpty(defaultContentType)) baddies.Add("content.type");
                                if (string.IsNullOrEmpty(defaultContentId)) baddies.Add("content.id");
                                errors.Add(new Exception("Complete Settings JSON - u media modulu " + id + " chybi " + string.Join(", ", baddies.ToArray()) + "."));
                            }
                        }
                        else
                        {
                            // An invalid module adds nothing to modules. The error lists every
                            // missing node, including the default content.
                            List<string> baddies = new List<string>();
                            if (string.IsNullOrEmpty(id)) baddies.Add("ID");
                            if (string.IsNullOrEmpty(type)) baddies.Add("type");
                            if (string.IsNullOrEmpty(defaultContentType)) baddies.Add("content.type");
                            if (string.IsNullOrEmpty(defaultContentId)) baddies.Add("content.id");
                            errors.Add(new Exception("Complete Settings JSON - media modul neobsahuje uzly: " + string.Join(", ", baddies.ToArray()) + "."));
                        }
                        #endregion
                    }
                }
                // NACTENI TASK MODULU
                if (json["module"]["task"] != null)
                {
                    // Each task module is parsed inside its own try, so a malformed entry only
                    // adds an error that wraps the exception, and the next entry is still read.
                    foreach (JObject n in (JArray)json["module"]["task"])
                    {
                        try
                        {
                            string type = n["type"] != null ? ((JValue)n["type"]).Value.ToString() : string.Empty;

                            string id = n["id"] != null ? ((JValue)n["id"]).Value.ToString() : string.Empty;

                            if (n["daysOfWeek"] != null && !string.IsNullOrEmpty(((JValue)n["daysOfWeek"]).Value.ToString())) int.Parse(((JValue)n["daysOfWeek"]).Value.ToString());

                            // reverseOne must be the text true or false when present. It selects
                            // OutDatedRunCall.Last instead of None for the created task.
                            bool reverseOne = n["reverseOne"] != null && !string.IsNullOrEmpty(((JValue)n["reverseOne"]).Value.ToString()) ? bool.Parse(((JValue)n["reverseOne"]).Value.ToString()) : false;

                            List<RunDefinition> startTimes = new List<RunDefinition>();

                            // startTimes needs at least seven entries, and endTimes, when given,
                            // needs seven as well. Fewer entries throw on indexing, and the whole
                            // task is reported as a parse error.
                            if (n["startTimes"] != null)
                            {
                                var startStrings = new List<string>();
                                // Elements are read through JValue.Value, so each must be a
                                // scalar.
                                foreach (var s in ((JArray)n["startTimes"]).Children())
                                {
                                    startStrings.Add(((JValue)s).Value.ToString());
                                }
                                var endStrings = new List<string>();
                                if (n["endTimes"] != null)
                                {
                                    foreach (var s in ((JArray)n["endTimes"]).Children())
                                    {
                                        endStrings.Add(((JValue)s).Value.ToString());
                                    }
                                }

                                // U kompletniho nastaveni budeme vse pocitat od pondeli 0:00:00, Tzn. proj
                                // prvek 0 bude pondeli, 1, bude utery, ... , 6 bude nedele

                                var priorStamps = new List<Tuple<DateTime, DateTime>>();
                                // Days are walked from the last index down to 0 and reversed
                                // afterwards. i = 0 maps to DayOfWeek 1 (Monday) and i = 6 maps to
                                // (6+1)%7 = 0 (Sunday). Each day's date is the one that Next
                                // returns for that weekday from DateTime.Now.
                                for (int i = 6; i >= 0; i--)
                                {
                                    var dayIndx = (i + 1) % 7;
                                    DateTime loopingDay = DateTime.Now.Next((DayOfWeek)dayIndx, true);

                                    // Times must match HH:mm:ss exactly with 24-hour hours, e.g.
                                    // 07:30:00; 7:30 or 07:30 throws.
                                    var strtm = DateTime.ParseExact(startStrings[i], "HH:mm:ss", CultureInfo.InvariantCulture);
                                    var strt = new DateTime(loopingDay.Year, loopingDay.Month, loopingDay.Day, strtm.Hour, strtm.Minute, strtm.Second);
                                    // Without endTimes the end parses as DateTime.MaxValue, and
                                    // only its time of day is used. Each run then ends at 23:59:59
                                    // on its own day.
                                    var endtm = endStrings.Count != 0 ? DateTime.ParseExact(endStrings[i], "HH:mm:ss", CultureInfo.InvariantCulture) : DateTime.MaxValue;
                                    var nend = new DateTime(loopingDay.Year, loopingDay.Month, loopingDay.Day, endtm.Hour, endtm.Minute, endtm.Second);
                                    priorStamps.Add(new Tuple<DateTime, DateTime>(strt, nend));
                                }


                                priorStamps.Reverse();
                                // The day mask from GetDaysOfWeek uses the same index order as
                                // priorStamps, so days[0] belongs to priorStamps[0].
                                var days = GetDaysOfWeek(n["daysOfWeek"]);

                                for (int dayIndx = 0; dayIndx < priorStamps.Count; dayIndx++)
                                {
                                    if (days[dayIndx])
                                    {
                                        DateTime strt = priorStamps[dayIndx].Item1;
                                        DateTime nend = priorStamps[dayIndx].Item2;

                                        var tmNd = nend;
                                        // An end at or before the start means the run crosses into
                                        // a later day. The loop looks for the next enabled day,
                                        // wrapping round and finally reaching the same day, and
                                        // borrows its end. If Monday and Tuesday are enabled and
                                        // Monday runs 22:00-06:00 with Tuesday dated the day after
                                        // Monday, the run ends Tuesday 06:00 and lasts 8 hours.
                                        if (nend <= strt)
                                        {
                                            for (int n2 = dayIndx + 1; n2 < dayIndx + 1 + priorStamps.Count; n2++)
                                            {
                                                if (days[n2 % 7])
                                                {
                                                    nend = priorStamps[(n2 % 7)].Item2;
                                                    // When the end found is not after the start (the day
                                                    // itself, or a day dated earlier in the coming week),
                                                    // it is moved a week later so the length stays
                                                    // positive.
                                                    if (nend > strt)
                                                    {
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        nend = nend.AddDays(7);
                                                        break;
                                                    }
                                                }
                                            }
                                        }


                                        // The run length uses the borrowed end. The weekly
                                        // RepeatDefinition keeps the day's own end time (tmNd) and
                                        // repeats every seven days.
                                        TimeSpan len = nend - strt;
                                        startTimes.Add(new RunDefinition(new RepeatDefinition(strt, tmNd, TimeSpan.FromDays(7)), len));
                                    }
                                }
                            }

                            // Each recognised type maps to a task module type string. All three
                            // need an id and at least one enabled run; otherwise an error names
                            // what is missing. An unrecognised type only adds an error.
                            if (type == "shutdown")
                            {
                                if (!string.IsNullOrEmpty(id) && startTimes != null && startTimes.Count > 0)
                                {
                                    TaskSettings taskMod = new TaskSettings("Task.Shutdown", id, null, startTimes, null, (reverseOne ? TaskSettings.OutDatedRunCall.Last : TaskSettings.OutDatedRunCall.None));
                                    modulesTask.Add(taskMod);
                                }
                                else
                                {
                                    List<string> baddies = new List<string>();
                                    if (string.IsNullOrEmpty(id)) baddies.Add("ID");
                                    if (startTimes == null || startTimes.Count == 0) baddies.Add("startTimes/endTimes");
                                    errors.Add(new Exception("Complete settings JSON - task modul neobsahuje uzly: " + string.Join(", ", baddies.ToArray())));
                                }
                            }
                            else if (type == "lcd")
                            {
                                if (!string.IsNullOrEmpty(id) && startTimes != null && startTimes.Count > 0)
                                {
                                    TaskSettings taskMod = new TaskSettings("Task.ScreenStandby", id, null, startTimes, null, (reverseOne ? TaskSettings.OutDatedRunCall.Last : TaskSettings.OutDatedRunCall.None));
                                    modulesTask.Add(taskMod);
                                }
                                else
                                {
                                    List<string> baddies = new List<string>();
                                    if (string.IsNullOrEmpty(id)) baddies.Add("ID");
                                    if (startTimes == null || startTimes.Count == 0) baddies.Add("startTimes/endTimes");
                                    errors.Add(new Exception("Complete settings JSON - task modul neobsahuje uzly: " + string.Join(", ", baddies.ToArray())));
                                }
                            }
                            else if (type == "restart")
                            {
                                if (!string.IsNullOrEmpty(id) && startTimes != null && startTimes.Count > 0)
                                {
                                    TaskSettings taskMod = new TaskSettings("Task.Restart", id, null, startTimes, null, (reverseOne ? TaskSettings.OutDatedRunCall.Last : TaskSettings.OutDatedRunCall.None));
                                    modulesTask.Add(taskMod);
                                }
                                else
                                {
                                    List<string> baddies = new List<string>();
                                    if (string.IsNullOrEmpty(id)) baddies.Add("ID");
                                    if (startTimes == null || startTimes.Count == 0) baddies.Add("startTimes/endTimes");
                                    errors.Add(new Exception("Complete settings JSON - task modul neobsahuje uzly: " + string.Join(", ", baddies.ToArray())));
                                }
                            }
                            else
                            {
                                errors.Add(new Exception("Complete settings JSON - neznamy typ task modulu: " + type));
                            }
                        }
                        catch (Exception ex)
                        {
                            errors.Add(new Exception("Complete settings JSON - chyba pri parsovani task modulu.", ex));
                        }

                    }
                }
            }
            #endregion

            #region NACTENI VISUAL CONTROLLERU
            // The visual controller is the part the result cannot do without: if none is built,
            // settings stays null and ok stays false.
            ControllerSettings visualController = null;
            if (json["visualController"] != null)
            {
                string id = json["visualController"]["id"] != null ? ((JValue)json["visualController"]["id"]).Value.ToString() : string.Empty;
                string type = json["visualController"]["type"] != null ? ((JValue)json["visualController"]["type"]).Value.ToString() : string.Empty;
                double globVolume = json["visualController"]["volume"] != null && !string.IsNullOrEmpty(((JValue)json["visualController"]["volume"]).Value.ToString()) ? int.Parse(((JValue)json["visualController"]["volume"]).Value.ToString()) / 100.0 : 1.0;
                // With ManageSystemVolume on, the controller percentage is applied to every active
                // audio endpoint, each of which is also unmuted, and the controller's own volume
                // is then reset to 1.0. An error on one endpoint is ignored. A failure to
                // enumerate leaves the percentage as the controller volume.
                if (GlobalSettings.Instance.ManageSystemVolume)
                {
                    try
                    {
                        // The enumerator is disposed at the end of the try. Each endpoint is
                        // disposed in finally, even when setting its volume throws.
                        using var devEnum = new MMDeviceEnumerator();
                        foreach (MMDevice endpoint in devEnum.EnumerateAudioEndPoints(DataFlow.All, DeviceState.All))
                        {
                            try
                            {
                                if (endpoint.State == DeviceState.Active)
                                {
                                    endpoint.AudioEndpointVolume.MasterVolumeLevelScalar = (float)globVolume;
                                    endpoint.AudioEndpointVolume.Mute = false;
                                }
                            }
                            catch
                            {

                            }
                            finally
                            {
                                endpoint.Dispose();
                            }
                        }
                        globVolume = 1.0;
                    }
                    catch (Exception)
                    {
                    }
                }
                // pauseOnLostFocus must be true or false text when present and defaults to false.
                bool pauseOnLostFocus = json["visualController"]["pauseOnLostFocus"] != null && !string.IsNullOrEmpty(((JValue)json["visualController"]["pauseOnLostFocus"]).Value.ToString()) ? bool.Parse(((JValue)json["visualController"]["pauseOnLostFocus"]).Value.ToString()) : false;

                #region AppIdleBehaviour identifikace
                IdleVisibilitySettings idleBehaviour = null;

                // Idle behaviour is built only when both hidingBehaviour and idleTime are present.
                // hidingBehaviour is parsed case-insensitively, and an unknown name throws out of
                // the parse. An idleTime that is not an integer leaves idleBehaviour null.
                // idleTime is in seconds, e.g. 300 gives five minutes.
                if (json["visualController"]["appIdleBehaviour"] != null)
                {
                    if (json["visualController"]["appIdleBehaviour"]["hidingBehaviour"] != null &&
                        json["visualController"]["appIdleBehaviour"]["idleTime"] != null)
                    {
                        IdleVisibilitySettings.HidingSettings hidingBehaviour =
                            (IdleVisibilitySettings.HidingSettings) Enum.Parse(
                                typeof(IdleVisibilitySettings.HidingSettings),
                                ((JValue) json["visualController"]["appIdleBehaviour"]["hidingBehaviour"])
                                .Value.ToString(),
                                true);

                        int _timeIdle = 0;
                        if (int.TryParse(
                            ((JValue) json["visualController"]["appIdleBehaviour"]["idleTime"])
                            .Value.ToString(), out _timeIdle))
                        {
                            TimeSpan timeIdle = TimeSpan.FromSeconds(_timeIdle);
                            idleBehaviour = new IdleVisibilitySettings(hidingBehaviour, timeIdle);
                        }
                    }
                }

                #endregion

                #region BEHAVIOR IDENTIFIKACE
                _bhvList = new List<BehaviorSettings>();
                if (json["visualController"]["conditions"] != null)
                {
                    // Each condition needs all five keys: screen, condition, conditionValue,
                    // action and actionValue. The screen goes into the action, not the condition.
                    foreach (JObject o in (JArray)json["visualController"]["conditions"])
                    {
                        string scr = ((JValue)o["screen"]).Value.ToString();
                        string cond = ((JValue)o["condition"]).Value.ToString();
                        string condVal = ((JValue)o["conditionValue"]).Value.ToString();
                        string act = ((JValue)o["action"]).Value.ToString();
                        string actVal = ((JValue)o["actionValue"]).Value.ToString();
                        
                        BehaviorCondition condition = new BehaviorCondition(cond,condVal);
                        BehaviorAction action = new BehaviorAction(act, actVal,scr);

                        _bhvList.Add(new BehaviorSettings(condition,action));
                    }
                }


                #endregion

                #region CONTROLLER IDENTIFIKACE
                string controllerSettings = null;

                if (json["visualController"]["controllerSettings"] != null)
                {
                    // controllerSettings is passed on as raw text.
                    controllerSettings = ((JValue)json["visualController"]["controllerSettings"]).Value.ToString();
                }
                #endregion

                #region SCREENS IDENTIFIKACE
                Dictionary<DisplayInfo, IContentStructureSettings<MediaModuleSettings>> screens = new Dictionary<DisplayInfo, IContentStructureSettings<MediaModuleSettings>>();
                if (json["visualController"]["screen"] != null)
                {
                    // Each screen resolves its ref through GetContent with the module list as
                    // contents, so module references, including those in layout regions, are
                    // matched by module id. The media modules, hiddenPlayer twins included, must
                    // therefore be built before this loop. Layout backgrounds found here add
                    // entries to _bgModules.
                    foreach (JObject screen in (JArray)json["visualController"]["screen"])
                    {
                        string sc_id = screen["id"] != null ? ((JValue)screen["id"]).Value.ToString() : string.Empty;
                        string sc_name = screen["name"] != null ? ((JValue)screen["name"]).Value.ToString() : string.Empty;
                        string sc_primary = screen["primary"] != null ? ((JValue)screen["primary"]).Value.ToString() : null;

                        string sc_ref_type = screen["ref"] != null && screen["ref"]["type"] != null ? ((JValue)screen["ref"]["type"]).Value.ToString() : string.Empty;
                        string sc_ref_id = screen["ref"] != null && screen["ref"]["id"] != null ? ((JValue)screen["ref"]["id"]).Value.ToString() : string.Empty;
                        bool badId = string.IsNullOrEmpty(sc_id);
                        bool badId2 = false;

                        IContentStructureSettings<MediaModuleSettings> content = GetContent<MediaModuleSettings>(sc_ref_type, sc_ref_id, null, null, null, null, 0, 1, media: media, templates: layout, schedules: playlist, contents: modules);
                        if (sc_primary != null)
                        {
                            // bool.TryParse overwrites the initial true: any text other than true
                            // or false, in any case, gives false, e.g. yes gives false.
                            bool primary = true;
                            bool.TryParse(sc_primary, out primary);
                            screens.Add(new DisplayInfo(sc_id, primary), content);
                        }
                        else
                        {
                            screens.Add(new DisplayInfo(sc_id), content);
                        }
                        // The screen was already added even if its id or ref is missing; the
                        // problem is only reported here.
                        if (badId || badId2 || string.IsNullOrEmpty(sc_ref_type) || string.IsNullOrEmpty(sc_ref_id))
                        {
                            List<string> baddies = new List<string>();
                            if (badId) baddies.Add("ID");
                            if (string.IsNullOrEmpty(sc_ref_type)) baddies.Add("ref.type");
                            if (string.IsNullOrEmpty(sc_ref_id)) baddies.Add("ref.id");
                            if (badId2) baddies.Add(" + ID se shoduje s ID jine obrazovky");
                            errors.Add(new Exception("Complete settings JSON - visualController.screen neobsahuje uzly: " + string.Join(", ", baddies.ToArray())));
                        }
                    }
                }

                #endregion

                #region INNER SETTINGS IDENTIFIKACE
                // The controller's inner settings use the same tree builder as the media modules.
                SettingsNode innerSettings = json["visualController"]["innerSettings"] != null ? CreateInnerSettings(((JObject)json["visualController"]["innerSettings"])) : null;

                #endregion


                // A controller without an id or a type is not built, and then this node produces
                // no ContentSettings.
                if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(type))
                {
                    visualController = new ControllerSettings(type, id, innerSettings, screens, globVolume, pauseOnLostFocus, idleBehaviour, controllerSettings);
                }
                else
                {
                    List<string> baddies = new List<string>();
                    if (string.IsNullOrEmpty(id)) baddies.Add("ID");
                    if (string.IsNullOrEmpty(type)) baddies.Add("type");

                    errors.Add(new Exception("Complete Settings JSON - visualController neobsahuje uzly: " + string.Join(", ", baddies.ToArray()) + "."));
                }

            }
            #endregion

            #region VYTVORENI OSTATNICH MODULU
            // Background modules created while resolving this node's layouts are appended.
            modules.AddRange(_bgModules);

            List<LoggerSettings> loggers = new List<LoggerSettings>();
            LoggerSettings syslog = new LoggerSettings(
                type: "Logger.Log4Net",
                id: "Log4NetLogger01",
                innerModuleSettings: null,
                target: new Uri(PathDirectory.GetFolderPath(KnownFolder.Log)),
                logDebugMessages: GlobalSettings.Instance.LogDebugMessages);
            loggers.Add(syslog);
            #endregion

            #region VYTVORENI CELEHO OBJEKTU
            // ContentSettings receives the media list with module stretching applied, the modules
            // including background modules, the task modules, the shared task lists and the
            // behaviors. ok is true whenever this object exists, even if errors were collected.
            ContentSettings settings = null;
            if (visualController != null)
            {
                settings = new ContentSettings(info, null, visualController, modules, null, null, null, null, modulesTask, media, _ctsList, _ctsListComplete, _bhvList,logParams);
                ok = true;
            }
            else
            {
                ok = false;
                errors.Add(new Exception("Complete settings JSON - chybi visualController"));
            }
            #endregion

            return new Tuple<Lorvalor.Platform.Configuration.Settings.ContentSettings, SettingsResult>(settings, new SettingsResult(ok, errors));
        }


        /// <summary>
        /// Converts a params object into nested SettingsParameters. Blank or already present names
        /// are skipped, so the first occurrence wins. Arrays go through ParseArray. Nested objects
        /// are stored both as JSON text and as a sub-tree. Strings are URL-decoded, so a%20b and
        /// a+b both become a b. Other scalars keep their JSON value, and an empty array or object
        /// is stored as null. A non-object token, null included, gives an empty set.
        /// </summary>
        private static SettingsParameters ParseParams(JToken paramsToken)
        {
            SettingsParameters parameters = new SettingsParameters();

            var obj = paramsToken as JObject;
            if (obj == null)
            {
                return parameters;
            }
            foreach (JToken jcNode in obj.Children())
            {
                JProperty property = (JProperty)jcNode;
                string propName = property.Name;
                JToken propValue = property.Value;
                if (!string.IsNullOrWhiteSpace(propName) && !parameters.ContainsKey(propName))
                {
                    if (propValue.HasValues)
                    {
                        JArray arr = propValue as JArray;
                        if (arr != null)
                        {
                            var arrVal = ParseArray(arr);
                            parameters.Add(propName, arrVal);
                        }
                        else
                        {
                            SettingsParameters subParameters = ParseParams(propValue);
                            parameters.Add(propName, propValue.ToString(), subParameters);
                        }

                    }
                    else
                    {
                        var value = propValue as JValue;
                        if (value != null)
                        {
                            if (value.Type == JTokenType.String)
                            {
                                parameters.Add(propName, HttpUtility.UrlDecode((string)value.Value));
                            }
                            else
                            {
                                parameters.Add(propName, value.Value);
                            }
                        }
                        else
                        {
                            parameters.Add(propName, null);
                        }
                    }

                }
            }
            return parameters;
        }

        /// <summary>
        /// Keeps element order and converts each element by kind: strings are URL-decoded, other
        /// scalars keep their value, inner arrays become nested object[], and objects become
        /// SettingsParameters. For example, [1, "x%2Cy", [true]] gives 1, "x,y" and a nested array
        /// holding true.
        /// </summary>
        private static object[] ParseArray(JArray array)
        {
            List<object> arrList = new List<object>();

            foreach (JToken jcNode in array.Children())
            {
                JValue value = jcNode as JValue;
                if (value != null)
                {
                    if (value.Type == JTokenType.String)
                    {
                        arrList.Add(HttpUtility.UrlDecode((string)value.Value));
                    }
                    else
                    {
                        arrList.Add(value.Value);
                    }
                }
                else
                {
                    JArray arr = jcNode as JArray;
                    if (arr != null)
                    {
                        arrList.Add(ParseArray(arr));
                    }
                    else
                    {
                        arrList.Add(ParseParams(jcNode));
                    }
                }
            }
            return arrList.ToArray();
        }



        /// <summary>
        /// Z json vytvori o info SettingsInfo
        /// </summary>
        public SettingsInfo GetSettingsInfo(string source)
        {
            try
            {
                var json = JObject.Parse(source);
                return ParseSettingsInfo(json);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike GetSettingsInfo, invalid JSON throws here from JObject.Parse. With main, the main
        /// node is parsed, and then override if it is an object, each by ParseJsonSettingsNode. The
        /// result carries both settings objects and their JSON text, with OK true only when both
        /// nodes are OK and the errors concatenated main first. Without main, the whole document is
        /// the node and no override is read.
        /// </summary>
        public SettingsResultWithValue<ContentSettings> Parse(string source)
        {
            // Nacteni obsahu do JObject
            JObject json = JObject.Parse(source);
            JObject overrideJson = null;
            // The two task lists are reset once per Parse, not per node, so the override node's
            // swaps are added to the same _ctsList. _ctsListComplete is replaced inside a node
            // that has a main media module, so each node's ContentSettings receives the list
            // current when it is built.
            _ctsList = new List<ContentTaskSettings>();
            _ctsListComplete = new List<ContentTaskSettings>();
            if (json["main"] != null)
            {
                if (json["override"] != null && json["override"].Type == JTokenType.Object) overrideJson = (JObject)json["override"];
                json = (JObject)json["main"];
            }
            var parsedSettings = ParseJsonSettingsNode(json);
            Tuple<Lorvalor.Platform.Configuration.Settings.ContentSettings, SettingsResult> parsedOverrideSettings = null;
            if (overrideJson != null)
            {
                parsedOverrideSettings = ParseJsonSettingsNode(overrideJson);
            }
            SettingsResultWithValue<ContentSettings> parsedResult = null;
            if (parsedOverrideSettings != null)
            {
                parsedResult = new SettingsResultWithValue<ContentSettings>(parsedSettings.Item1, json.ToString(), parsedOverrideSettings.Item1, overrideJson.ToString(), new SettingsResult(parsedSettings.Item2.OK && parsedOverrideSettings.Item2.OK, parsedSettings.Item2.Errors.Concat(parsedOverrideSettings.Item2.Errors).ToList()));
            }
            else
            {
                parsedResult = new SettingsResultWithValue<ContentSettings>(parsedSettings.Item1, json.ToString(), parsedSettings.Item2);
            }
            return parsedResult;
        }

        /// <summary>
        /// Resolves a reference (type plus id) into a content structure, recursing for layout
        /// regions and playlist tracks. medium, media, simple, module, or an empty type or id look
        /// the id up in contents; layout/template and playlist/schedule look it up in the raw
        /// templates and schedules arrays. An unknown type, a null source list, an id absent from
        /// contents, or an unknown scheduler type gives null. contents is matched by id, while
        /// media is passed down for layout backgrounds.
        /// </summary>
        private IContentStructureSettings<T> GetContent<T>(string type, string id, PlayLength length, List<string> tags, List<MediaPlan> mediaPlans, StaticContentSettings<T> staticContent, double transparency, double volume, List<T> contents, JArray templates, JArray schedules,List<MediumSettings> media) where T : IContentSettings, IEquatable<T>
        {

            IContentStructureSettings<T> settings = null;
            if (type == "medium" ||
                type == "media" ||/* nahrazeno type to medium*/
                type == "simple" ||
                type == "module" || string.IsNullOrEmpty(type) || string.IsNullOrEmpty(id))
            {
                if (contents != null)
                {
                    if (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(id))
                    {
                        var med = contents.FirstOrDefault(c => c.Id == id);
                        if (med != null)
                        {
                            // Caller tags come first and the content's own tags are appended; when
                            // neither exists, tags stays null.
                            if (tags != null || med.Tags != null)
                            {
                                tags = tags != null ? tags : new List<string>();
                                if (med.Tags != null) tags = tags.Concat(med.Tags).ToList();
                            }
                            settings = new SimpleContentSettings<T>(med, tags, mediaPlans, staticContent, length, transparency, volume);
                        }
                    }
                    else
                    {
                        // With an empty type or id the result still exists but wraps default(T),
                        // meaning no content. A module without content.type or content.id gets
                        // this.
                        settings = new SimpleContentSettings<T>(default(T), tags, mediaPlans, staticContent, length, transparency, volume);
                    }
                }
            }
            else
            {
                if (type == "layout" || type == "template")
                {
                    if (templates != null)
                    {
                        // The layout is the first templates entry whose id matches. Every entry
                        // needs an id for the search, and the match must exist, because the reads
                        // that follow do not check for null.
                        JObject lay = (JObject)templates.Children().FirstOrDefault(t => ((JValue)t["id"]).Value.ToString() == id);
                        string layId = ((JValue)lay["id"]).Value.ToString();
                        string layName = ((JValue)lay["name"]).Value.ToString();
                        string bgColor = lay["bgColor"] != null ? ((JValue)lay["bgColor"]).Value.ToString() : string.Empty;
                        // bgColor is any string ColorConverter accepts, such as #FF000000 or a
                        // colour name, and becomes a solid brush; a bgImage ref below replaces it.
                        BrushSettings background = !string.IsNullOrEmpty(bgColor) ? new SolidColorBrushSettings((System.Windows.Media.Color)ColorConverter.ConvertFromString(bgColor), 0.0) : null;

                        if (lay["bgImage"] != null && lay["bgImage"]["ref"] != null)
                        {
                            string bgrefType = lay["bgImage"]["ref"]["type"] != null ? ((JValue)lay["bgImage"]["ref"]["type"]).Value.ToString() : string.Empty;
                            string bgrefId = lay["bgImage"]["ref"]["id"] != null ? ((JValue)lay["bgImage"]["ref"]["id"]).Value.ToString() : string.Empty;
                            if (!string.IsNullOrEmpty(bgrefType) && !string.IsNullOrEmpty(bgrefId))
                            {
                                // Each background image gets its own player module, named
                                // backgroundModule_ plus the ref id, with _1 appended until the
                                // name is unused. The same image used by three layouts yields
                                // backgroundModule_x, backgroundModule_x_1 and
                                // backgroundModule_x_1_1. Its content is always resolved as
                                // MediumSettings against media, and the layout background becomes
                                // a brush that names the module.
                                string moduleName = "backgroundModule_" + bgrefId;
                                while (_bgModules.Any(m => m.Id == moduleName))
                                {
                                    moduleName = moduleName + "_1";
                                }
                                var bgCont = GetContent<MediumSettings>(bgrefType, bgrefId, null, null, null, null, 0, 1, media: media, templates: templates, schedules: schedules, contents: media);
                                MediaModuleSettings bgMod = new MediaModuleSettings("LorvalorPlayer", moduleName, null, bgCont, null, null, 0.0, 1.0);
                                _bgModules.Add(bgMod);
                                background = new ModuleBrushSettings(moduleName, 0.0);
                            }
                        }

                        List<TemplateRegionSettings<T>> regions = new List<TemplateRegionSettings<T>>();
                        // Every layout needs an items array. Each item needs name, posX, posY,
                        // posZ, width, height and ref. Positions and sizes are parsed in invariant
                        // culture, and posZ must be an integer.
                        foreach (JObject reg in lay["items"].Children())
                        {
                            string regionName = ((JValue)reg["name"]).Value.ToString();
                            double left = double.Parse(((JValue)reg["posX"]).Value.ToString(), CultureInfo.InvariantCulture);
                            double top = double.Parse(((JValue)reg["posY"]).Value.ToString(), CultureInfo.InvariantCulture);
                            int zIndex = int.Parse(((JValue)reg["posZ"]).Value.ToString());
                            double width = double.Parse(((JValue)reg["width"]).Value.ToString(), CultureInfo.InvariantCulture);
                            double height = double.Parse(((JValue)reg["height"]).Value.ToString(), CultureInfo.InvariantCulture);

                            // borderWidth defaults to 0 and borderColor defaults to black when
                            // missing or empty; a non-empty borderColor must be a colour
                            // ColorConverter accepts.
                            int borderWidth = reg["borderWidth"] != null && !string.IsNullOrEmpty(((JValue)reg["borderWidth"]).Value.ToString()) ? int.Parse(((JValue)reg["borderWidth"]).Value.ToString()) : 0;
                            System.Windows.Media.Color borderColor = reg["borderColor"] != null && !string.IsNullOrEmpty(((JValue)reg["borderColor"]).Value.ToString()) ? (System.Windows.Media.Color)ColorConverter.ConvertFromString(((JValue)reg["borderColor"]).Value.ToString()) : System.Windows.Media.Colors.Black;
                            BorderSettings borders = new BorderSettings(borderWidth, borderColor);

                            // opacity is a percentage where 100 is fully visible, and it becomes
                            // transparency 1 - opacity/100. For example, 75 gives 0.25, and a
                            // missing value gives 0.
                            double opacity = reg["opacity"] != null && !string.IsNullOrEmpty(((JValue)reg["opacity"]).Value.ToString()) ? double.Parse(((JValue)reg["opacity"]).Value.ToString(), CultureInfo.InvariantCulture) : 100;
                            double regionTransparency = 1 - (opacity / 100);

                            string refType = ((JValue)reg["ref"]["type"]).Value.ToString();
                            string refId = ((JValue)reg["ref"]["id"]).Value.ToString();
                            // Region content is resolved with the same T and contents as its
                            // layout. A region in a screen layout therefore points at modules, and
                            // one in a media-module layout points at media.
                            IContentStructureSettings<T> cont = GetContent<T>(refType, refId, null, null, null, null, 0, 1, contents: contents, templates: templates, schedules: schedules, media: media);
                            TemplateRegionSettings<T> region = new TemplateRegionSettings<T>(regionName, left, top, zIndex, width, height, borders, null, regionTransparency, cont);
                            regions.Add(region);

                            // In mainLayout with hidden content, each region gets a twin with the
                            // same position and width but height 0. The twin's content is the
                            // region's ref type with id hiddenPlayer, which is the twin module
                            // built in the media-module loop.
                            if (id == "mainLayout" && _hasHiddenContent)
                            {
                                cont = GetContent<T>(refType, "hiddenPlayer", null, null, null, null, 0, 1, contents: contents, templates: templates, schedules: schedules, media: media);
                                region = new TemplateRegionSettings<T>(regionName, left, top, zIndex, width, 0, borders, null, regionTransparency, cont);
                                regions.Add(region);
                            }
                        }

                        // The layout's transparency, tags, plans, static content, length and
                        // volume come from the caller, not from the layout JSON.
                        settings = new TemplateSettings<T>(layId, layName, regions, background, transparency, tags, mediaPlans, staticContent, length, volume);
                    }
                }
                else
                {
                    if (type == "playlist" || type == "schedule")
                    {
                        if (schedules != null)
                        {
                            // The playlist must exist and must carry id, name and scheduler.type.
                            // scope and cut are optional, and a cut that is not an integer stays
                            // 0.
                            JObject plist = (JObject)schedules.Children().FirstOrDefault(t => ((JValue)t["id"]).Value.ToString() == id);
                            string plId = ((JValue)plist["id"]).Value.ToString();
                            string plName = ((JValue)plist["name"]).Value.ToString();
                            string schedulerType = ((JValue)plist["scheduler"]["type"]).Value.ToString();
                            string schedulerScope = plist["scheduler"]["scope"] != null ? ((JValue)plist["scheduler"]["scope"]).Value.ToString() : null;
                            int schedulerCut = 0;
                            if (plist["scheduler"]["cut"] != null)
                            {
                                int.TryParse(((JValue)plist["scheduler"]["cut"]).Value.ToString(), out schedulerCut);

                            }
                            // The caller's volume is replaced by the playlist's own percentage or
                            // by 1.0, e.g. 80 gives 0.8.
                            volume = 1.0;
                            if (plist["volume"] != null)
                            {
                                volume = plist["volume"] != null && !string.IsNullOrEmpty(((JValue)plist["volume"]).Value.ToString()) ? int.Parse(((JValue)plist["volume"]).Value.ToString()) / 100.0 : 1.0;
                            }
                            // An empty scope string forces the cut to 0, while a missing scope
                            // (null) keeps the parsed cut.
                            if (schedulerScope != null && schedulerScope.Equals(string.Empty)) schedulerCut = 0;
                            if (schedulerType == "linear" || schedulerType == "shuffle") // Linearni planovac
                            {
                                List<IContentStructureSettings<T>> tracks = new List<IContentStructureSettings<T>>();

                                // linear and shuffle share this track parsing and differ only in
                                // the settings class built at the end.
                                foreach (JObject track in (JArray)plist["tracks"])
                                {
                                    string trType = ((JValue)track["ref"]["type"]).Value.ToString();
                                    string trId = ((JValue)track["ref"]["id"]).Value.ToString();
                                    double trDuration = double.Parse(((JValue)track["schedule"]["duration"]).Value.ToString());
                                    PlayLength playLength = null;
                                    // Track duration is in seconds. A layout track gets a
                                    // TimeLength end with that time; any other track gets
                                    // FirstOccured with the same time. Track volume is a
                                    // percentage turned into a fraction.
                                    if (trType == "layout")
                                    {
                                        playLength = new PlayLength(PlayLength.ContentEndedType.TimeLength, TimeSpan.FromSeconds(trDuration));
                                    }
                                    else
                                    {
                                        playLength = new PlayLength(PlayLength.ContentEndedType.FirstOccured, TimeSpan.FromSeconds(trDuration));
                                    }
                                    double trVolume = double.Parse(((JValue)track["schedule"]["volume"]).Value.ToString()) / 100.0;
                                    // trackPlans are first collected into a map from each plan to
                                    // its parent id. Each plan is then rebuilt with its parent
                                    // chain by GetMediaPlanRecursedWithParents. Dates use
                                    // yyyy-MM-dd HH:mm, and event_pid and rec_type are required.
                                    Dictionary<MediaPlan, string> plansAndParents = new Dictionary<MediaPlan, string>();
                                    if (track["trackPlans"] != null)
                                    {
                                        foreach (JObject tp in (JArray)track["trackPlans"])
                                        {
                                            string trpId = ((JValue)tp["id"]).Value.ToString();
                                            string trpName = ((JValue)tp["text"]).Value.ToString();
                                            DateTime? trpStart = (tp["startDate"] != null)? (DateTime?)DateTime.ParseExact(((JValue)tp["startDate"]).Value.ToString(), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) : null;
                                            DateTime? trpEnd = (tp["endDate"] != null) ? (DateTime?)DateTime.ParseExact(((JValue)tp["endDate"]).Value.ToString(), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) : null;
                                            // The (long) cast needs event_length to be an integer
                                            // JSON number, which is given in seconds. A string or
                                            // fractional value fails the cast.
                                            TimeSpan? trpEventPeriod = (tp["event_length"] != null) ? (TimeSpan?)TimeSpan.FromSeconds(((long)((JValue)tp["event_length"]).Value)) : null;
                                            string trpParentId = ((JValue)tp["event_pid"]).Value.ToString();
                                            TimeIntervalDefinition trpInterval = TimeIntervalDefinition.Parse(((JValue)tp["rec_type"]).Value.ToString());
                                            plansAndParents.Add(new MediaPlan(trpId, null, trpName, trpStart, trpEnd, trpEventPeriod, trpName, trpInterval), trpParentId);
                                        }
                                    }
                                    var plans = plansAndParents.Select(kv => GetMediaPlanRecursedWithParents(kv.Key, kv.Value, plansAndParents)).ToList();
                                    IContentStructureSettings<T> inPlist = GetContent<T>(trType, trId, playLength, null, plans, null, 0, trVolume, contents, templates, schedules, media);
                                    // Tracks whose reference resolves to null are dropped rather
                                    // than kept as null entries.
                                    if (inPlist != null)
                                        tracks.Add(inPlist);
                                }
                                if (schedulerType == "linear")
                                {
                                    settings = new SequencePlaylistSettings<T>(plId, plName, null, tracks, tags, mediaPlans, staticContent, length, transparency, volume, schedulerScope, schedulerCut);
                                }
                                if (schedulerType == "shuffle")
                                {
                                    settings = new ShufflePlaylistSettings<T>(plId, plName, null, tracks, tags, mediaPlans, staticContent, length, transparency, volume, schedulerScope, schedulerCut);
                                }
                            }
                            else if (schedulerType == "dynamic")// Dynamicky planovac
                            {
                                // Dynamic tracks are read like linear ones, plus an integer period
                                // and priority that go into DynamicContentSettings together with
                                // the duration as a TimeSpan.
                                List<DynamicContentSettings<T>> dytracks = new List<DynamicContentSettings<T>>();
                                List<string> dyExcludingTags = new List<string>();

                                foreach (JObject track in (JArray)plist["tracks"])
                                {

                                    string trType = ((JValue)track["ref"]["type"]).Value.ToString();
                                    string trId = ((JValue)track["ref"]["id"]).Value.ToString();
                                    double trDuration = double.Parse(((JValue)track["schedule"]["duration"]).Value.ToString());
                                    PlayLength playLength = null;
                                    if (trType == "layout")
                                    {
                                        playLength = new PlayLength(PlayLength.ContentEndedType.TimeLength, TimeSpan.FromSeconds(trDuration));
                                    }
                                    else
                                    {
                                        playLength = new PlayLength(PlayLength.ContentEndedType.FirstOccured, TimeSpan.FromSeconds(trDuration));
                                    }
                                    long trPeriod = long.Parse(((JValue)track["schedule"]["period"]).Value.ToString());
                                    int trPriority = int.Parse(((JValue)track["schedule"]["priority"]).Value.ToString());
                                    double trVolume = double.Parse(((JValue)track["schedule"]["volume"]).Value.ToString()) / 100.0;
                                    Dictionary<MediaPlan, string> plansAndParents = new Dictionary<MediaPlan, string>();
                                    if (track["trackPlans"] != null)
                                    {
                                        foreach (JObject tp in (JArray)track["trackPlans"])
                                        {
                                            string trpId = ((JValue)tp["id"]).Value.ToString();
                                            string trpName = ((JValue)tp["text"]).Value.ToString();
                                            DateTime? trpStart = (tp["startDate"] != null)  ? (DateTime?)DateTime.ParseExact(((JValue)tp["startDate"]).Value.ToString(), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) : null;
                                            DateTime? trpEnd = (tp["endDate"] != null) ? (DateTime?)DateTime.ParseExact(((JValue)tp["endDate"]).Value.ToString(), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) : null;
                                            TimeSpan? trpEventPeriod = (tp["event_length"] != null) ? (TimeSpan?)TimeSpan.FromSeconds(((long)((JValue)tp["event_length"]).Value)) : null;
                                            string trpParentId = ((JValue)tp["event_pid"]).Value.ToString();
                                            TimeIntervalDefinition trpInterval = TimeIntervalDefinition.Parse(((JValue)tp["rec_type"]).Value.ToString());
                                            plansAndParents.Add(new MediaPlan(trpId, null, trpName, trpStart, trpEnd, trpEventPeriod, trpName, trpInterval), trpParentId);
                                        }
                                    }

                                    var plans = plansAndParents.Select(kv => GetMediaPlanRecursedWithParents(kv.Key, kv.Value, plansAndParents)).ToList();

                                    IContentStructureSettings<T> dyInPlist = GetContent<T>(trType, trId, playLength, null, plans, null, 0, trVolume, contents, templates, schedules, media);
                                    if (dyInPlist != null)
                                        dytracks.Add(new DynamicContentSettings<T>(dyInPlist, trPeriod, TimeSpan.FromSeconds(trDuration), trPriority));
                                }

                                // exclusiveTags is an optional array of objects, each with a name.
                                if (plist["exclusiveTags"] != null)
                                {
                                    foreach (JObject tag in (JArray)plist["exclusiveTags"])
                                    {
                                        dyExcludingTags.Add(((JValue)tag["name"]).Value.ToString());
                                    }
                                }
                                settings = new DynamicPlaylistSettings<T>(plId, plName, null, dytracks, dyExcludingTags, tags, mediaPlans, staticContent, length, transparency, volume, schedulerScope, schedulerCut);

                            }
                        }
                    }
                }
            }
            return settings;
        }

        /// <summary>
        /// Builds the main module's content from the default reference plus the commonContent.task
        /// entries. A task named after this device that targets display1.primary replaces the
        /// default reference. Primary content tasks are expanded into dated swaps over the coming
        /// seven days, and other targets become ContentTaskSettings in _ctsList. With swaps, the
        /// result is a sequence that alternates default content and swaps with precise end times;
        /// otherwise it is the plain default content.
        /// </summary>
        private IContentStructureSettings<T> CreateTimeSwapPlaylist<T>(string type, string id, List<T> contents, JArray templates, JArray schedules, List<MediumSettings> media, JArray contentSwitch, string deviceName) where T : IContentSettings, IEquatable<T>
        {
            IContentStructureSettings<T> settings = null;
            // Each swap tuple holds start, ref type, ref id, priority, end and end action as Item1
            // to Item6.
            List<Tuple<DateTime, string, string, int, DateTime, string>> endTimeSwapsOrdered = new List<Tuple<DateTime, string, string, int, DateTime, string>>();
            PlayLength length = null;
            string endAction = string.Empty;
            if (contentSwitch != null && contentSwitch.Count > 0)
            {
                // vytvoreni planu prerazeni
                Dictionary<string, Tuple<DateTime, string, string, int, DateTime, string>> endTimeSwaps = new Dictionary<string,Tuple<DateTime, string, string, int, DateTime, string>>();
                foreach (JObject c in contentSwitch)
                {
                    string switchType = ((JValue)c["type"]).Value.ToString();
                    string switchName = ((JValue)c["name"]).Value.ToString();
                    string target = ((JValue)c["target"]).Value.ToString();
                    // Device override entries are handled before the other keys are read, so they
                    // need no times. If there are several, the last one wins.
                    if (switchName == deviceName && target.EndsWith("display1.primary"))
                    {
                        type = ((JValue)c["ref"]["type"]).Value.ToString();
                        id = ((JValue)c["ref"]["id"]).Value.ToString();
                        continue;
                    }
                    // startTime, endTime and endAction are required on every other entry, with the
                    // times as JSON dates. The endAction current at each step is stored in that
                    // swap's tuple.
                    DateTime startTime = (DateTime)((JValue)c["startTime"]).Value;
                    DateTime endTime = (DateTime)((JValue)c["endTime"]).Value;
                    endAction = ((JValue)c["endAction"]).Value.ToString();
                    string refType = ((JValue)c["ref"]["type"]).Value.ToString();
                    string refId = ((JValue)c["ref"]["id"]).Value.ToString();
                    // An empty ref type or id skips the entry silently.
                    if (!(refType == string.Empty) && !(refId == string.Empty))
                    {
                        string repeat = ((JValue)c["repeat"]).Value.ToString();
                        DateTime repeatEnd;
                        try
                        {
                            // A missing or non-date endIteration lands in the catch and means the
                            // repeats have no end of their own.
                            repeatEnd = (DateTime)((JValue)c["endIteration"]).Value;
                        }
                        catch
                        {
                            repeatEnd = DateTime.MaxValue;
                        }
                        int priority = 0;
                        try
                        {
                            // priority defaults to 0 when it is missing or not an integer.
                            int.TryParse(((JValue)c["priority"]).Value.ToString(), out priority);
                        }
                        catch (Exception ex)
                        {
                            _logger?.Error(this, ex);
                        }

                        // display2.primary entries become secondary-display tasks that end on
                        // first occurrence. content entries for any other primary target become
                        // swaps; this includes display1.primary entries named for another device.
                        // Everything else goes to _ctsList with length, which is still null at
                        // this point.
                        if (target.EndsWith("display2.primary"))
                        {
                            _ctsList.Add(new ContentTaskSettings(startTime, endTime, priority, target,
                                (IContentStructureSettings<MediumSettings>)GetContent<T>(refType, refId, new PlayLength(PlayLength.ContentEndedType.FirstOccured, null, null), null, null, null, 0, 1, contents: contents, templates: templates, schedules: schedules, media: media)));
                        }
                        else if (switchType == "content" && target.EndsWith("primary"))
                        {
                            // Swap keys are task names made unique by appending underscores, e.g.
                            // promo, promo_ and promo__ for the first three days of a daily task.
                            while (endTimeSwaps.ContainsKey(switchName))
                            {
                                switchName = switchName + "_";
                            }
                            // The first occurrence is kept only if it has not ended. A repeat is
                            // generated while its start is within seven days from now and before
                            // endIteration. It is kept only if it ends after now, and its end is
                            // clipped to endIteration.
                            if (endTime > DateTime.Now)
                            {
                                endTimeSwaps.Add(switchName, new Tuple<DateTime, string, string, int, DateTime, string>(startTime, refType, refId, priority, endTime, endAction));
                            }
                            DateTime dt_start = startTime;
                            DateTime dt_end = endTime;
                            while (dt_start < DateTime.Now.AddDays(7) && dt_start < repeatEnd)
                            {
                                bool stop = false;

                                // none or an empty repeat stops after the first occurrence; daily
                                // adds one day and weekly seven, weekdays steps past Saturday and
                                // Sunday, and monthly adds calendar months. Unknown values also
                                // stop. For example, daily 10:00-11:00 starting today with the
                                // time now 09:00 gives seven swaps, today through six days later.
                                switch (repeat.ToLower())
                                {
                                    case "":
                                    case "none":
                                        stop = true;
                                        break;
                                    case "daily":
                                        dt_start = dt_start.AddDays(1);
                                        dt_end = dt_end.AddDays(1);
                                        if (dt_start < DateTime.Now.AddDays(7) && dt_start < repeatEnd && dt_end > DateTime.Now)
                                        {
                                            while (endTimeSwaps.ContainsKey(switchName))
                                            {
                                                switchName = switchName + "_";
                                            }
                                            if (repeatEnd < dt_end) dt_end = repeatEnd;
                                            endTimeSwaps.Add(switchName, new Tuple<DateTime, string, string, int, DateTime, string>(dt_start, refType, refId, priority, dt_end, endAction));
                                        }
                                        else stop = true;
                                        break;
                                    case "weekdays":
                                        do
                                        {
                                            dt_start = dt_start.AddDays(1); dt_end = dt_end.AddDays(1);
                                        } while (dt_start.DayOfWeek == DayOfWeek.Saturday || dt_start.DayOfWeek == DayOfWeek.Sunday);
                                        if (dt_start < DateTime.Now.AddDays(7) && dt_start < repeatEnd && dt_end > DateTime.Now)
                                        {
                                            while (endTimeSwaps.ContainsKey(switchName))
                                            {
                                                switchName = switchName + "_";
                                            }
                                            if (repeatEnd < dt_end) dt_end = repeatEnd;
                                            endTimeSwaps.Add(switchName, new Tuple<DateTime, string, string, int, DateTime, string>(dt_start, refType, refId, priority, dt_end, endAction));
                                        }
                                        else stop = true;
                                        break;
                                    case "weekly":
                                        dt_start = dt_start.AddDays(7);
                                        dt_end = dt_end.AddDays(7);
                                        if (dt_start < DateTime.Now.AddDays(7) && dt_start < repeatEnd && dt_end > DateTime.Now)
                                        {
                                            while (endTimeSwaps.ContainsKey(switchName))
                                            {
                                                switchName = switchName + "_";
                                            }
                                            if (repeatEnd < dt_end) dt_end = repeatEnd;
                                            endTimeSwaps.Add(switchName, new Tuple<DateTime, string, string, int, DateTime, string>(dt_start, refType, refId, priority, dt_end, endAction));
                                        }
                                        else stop = true;
                                        break;
                                    case "monthly":
                                        dt_start = dt_start.AddMonths(1);
                                        dt_end = dt_end.AddMonths(1);
                                        if (dt_start < DateTime.Now.AddDays(7) && dt_start < repeatEnd && dt_end > DateTime.Now)
                                        {
                                            while (endTimeSwaps.ContainsKey(switchName))
                                            {
                                                switchName = switchName + "_";
                                            }
                                            if (repeatEnd < dt_end) dt_end = repeatEnd;
                                            endTimeSwaps.Add(switchName, new Tuple<DateTime, string, string, int, DateTime, string>(dt_start, refType, refId, priority, dt_end, endAction));
                                        }
                                        else stop = true;
                                        break;
                                    default:
                                        stop = true;
                                        break;
                                }
                                if (stop) break;
                            }
                        }
                        else
                        {
                            _ctsList.Add(new ContentTaskSettings(startTime, endTime, priority, target,
                                (IContentStructureSettings<MediumSettings>)GetContent<T>(refType, refId, length, null, null, null, 0, 1, contents: contents, templates: templates, schedules: schedules, media: media)));
                        }
                    }
                }

                if (endTimeSwaps.Count > 0)
                {
                    // Swaps are ordered by start, and equal starts by ascending priority. The
                    // default content's length ends exactly when the first swap starts.
                    endTimeSwapsOrdered = endTimeSwaps.Values.OrderBy(t => t.Item1).ThenBy(t => t.Item4).ToList();
                    length = new PlayLength(PlayLength.ContentEndedType.PreciseEndTime, null , endTimeSwapsOrdered.First().Item1);
                }
            }

            // v pripade existence cas. preplanovani vytvorime planovatko
            if (endTimeSwapsOrdered.Count > 0)
            {
                var plistContents = new List<IContentStructureSettings<T>>();

                var playlist = GetContent<T>(type, id, length, null, null, null, 0, 1, contents: contents, templates: templates, schedules: schedules, media: media);
                // The default content leads the sequence only if the first swap's start, its end,
                // has not passed yet.
                if (length.EndType == PlayLength.ContentEndedType.PreciseEndTime && length.PreciseEndTime >= DateTime.Now) plistContents.Add(playlist);
                for (int i = 0; i < endTimeSwapsOrdered.Count; i++)
                {
                    PlayLength swapPlayLength = new PlayLength(PlayLength.ContentEndedType.PreciseEndTime, null, endTimeSwapsOrdered[i].Item5);

                    // When this swap starts inside an earlier swap whose priority is not higher,
                    // every item already queued that would run past this start is cut to end
                    // there, and the swap is added. Otherwise the swap is added only if the last
                    // queued item ends before this swap ends, so a swap fully covered by earlier
                    // content is dropped.
                    if (plistContents.Count > 0 && CheckTimeInterval(i, endTimeSwapsOrdered))
                    {
                        //došlo k tomu, že cykly plylistu se na sebe napojily bezprostředně za sebou a ukoncily se dřív, než se o první z nich začal interpret starat
                        //tudiz by time swap neproběhl, resp. proběhl špatně.
                        foreach (IContentStructureSettings<T> content in plistContents)
                        {
                            if (content.Length.PreciseEndTime > endTimeSwapsOrdered[i].Item1)
                                content.Length = new PlayLength(PlayLength.ContentEndedType.PreciseEndTime, null, endTimeSwapsOrdered[i].Item1);
                        }
                        plistContents.Add(GetContent<T>(endTimeSwapsOrdered[i].Item2, endTimeSwapsOrdered[i].Item3, swapPlayLength, null, null, null, 0, 1, contents: contents, templates: templates, schedules: schedules, media: media));
                    }
                    else
                    {
                        if (plistContents.Count == 0 || plistContents.Last().Length.PreciseEndTime < swapPlayLength.PreciseEndTime)
                            plistContents.Add(GetContent<T>(endTimeSwapsOrdered[i].Item2, endTimeSwapsOrdered[i].Item3, swapPlayLength, null, null, null, 0, 1, contents: contents, templates: templates, schedules: schedules, media: media));
                    }


                    // Between swaps the default content fills the gap until the next swap starts;
                    // if that swap starts at or before this one ends, no filler is added. For
                    // example, default P with swaps A 10:00-11:00 and B 14:00-15:00 at 08:00 gives
                    // P until 10:00, A until 11:00, P until 14:00, B until 15:00, then P without
                    // end.
                    if (i < endTimeSwapsOrdered.Count - 1)
                    {
                        if (endTimeSwapsOrdered[i + 1].Item1 <= endTimeSwapsOrdered[i].Item5)
                        {
                            continue;
                        }
                        swapPlayLength = new PlayLength(PlayLength.ContentEndedType.PreciseEndTime, null, endTimeSwapsOrdered[i + 1].Item1);
                    }
                    else
                    {
                        // posledni cyklus playlistu pobezi bez casoveho omezeni
                        swapPlayLength = new PlayLength(PlayLength.ContentEndedType.Indefinite, null, null);
                    }

                    //my si zde osetrime, pokud uz je soucasny <precisEnd> pozdeji, nez ten v soucasne smycce, tak se provadet nebude
                    //tedy pokud opakovani c. k = c.k-1 je pozdeji, tak se nebude provadet, 
                    //pokud je stejne, nebo drive nez k, tak se provede, ak je definato casem do.
                    if (swapPlayLength.EndType != PlayLength.ContentEndedType.Indefinite) // pokud je z nejakeho duvodu neomezeno len = type indefinite.
                        if (!(plistContents.Last().Length.PreciseEndTime < swapPlayLength.PreciseEndTime)) continue;
                    plistContents.Add(GetContent<T>(type, id, swapPlayLength, null, null, null, 0, 1, contents: contents, templates: templates, schedules: schedules, media: media));
                }
                // The sequence is named after the default medium only when the default type is
                // media. A failed lookup is logged and leaves the name empty.
                string plname = string.Empty; 
                try {
                    if (type.ToLower().Equals("media"))
                        plname = media.First(li => li.Id == id).Name;
                } catch(Exception ex) {
                    _logger?.Error(this, ex);

                }
                // Items whose precise end has already passed are removed; items with another end
                // type or without an end time stay.
                plistContents = plistContents.Where(c => {
                    if (c.Length.EndType != PlayLength.ContentEndedType.PreciseEndTime) return true;
                    if (!c.Length.PreciseEndTime.HasValue || c.Length.PreciseEndTime > DateTime.Now) return true;
                    return false;
                    }).ToList();
                // The sequence takes the default reference id as its own id.
                settings = new SequencePlaylistSettings<T>(id, plname, null, plistContents, null, string.Empty, 0, null, transparency: 0, volume: 1);
            }
            else
            {
                settings = GetContent<T>(type, id, null, null, null, null, 0, 1, contents: contents, templates: templates, schedules: schedules, media: media);
            }

            return settings;
        }


        /// <summary>
        /// Expands every commonContent.task entry with a non-empty ref into ContentTaskSettings for
        /// its target, regardless of target or device name. It uses the same seven-day window and
        /// endIteration clipping as CreateTimeSwapPlaylist. Here none, empty or unknown repeat
        /// values reach the default case and stop. The first occurrence is added only when it ends
        /// after now, and content is resolved without a play length.
        /// </summary>
        private List<ContentTaskSettings> CreateContentTasks<T>(
                                    string type,
                                    string id,
                                    List<T> contents,
                                    JArray templates,
                                    JArray schedules,
                                    List<MediumSettings> media,
                                    JArray contentSwitch,
                                    string deviceName
                                    ) where T : IContentSettings, IEquatable<T>
        {
            List<ContentTaskSettings> tasks = new List<ContentTaskSettings>();
            if (contentSwitch != null && contentSwitch.Count > 0)
            {
                foreach (JObject c in contentSwitch)
                {
                    string target = ((JValue)c["target"]).Value.ToString();
                    DateTime startTime = (DateTime)((JValue)c["startTime"]).Value;
                    DateTime endTime = (DateTime)((JValue)c["endTime"]).Value;
                    string refType = ((JValue)c["ref"]["type"]).Value.ToString();
                    string refId = ((JValue)c["ref"]["id"]).Value.ToString();
                    if (!(refType == string.Empty) && !(refId == string.Empty))
                    {
                        string repeat = ((JValue)c["repeat"]).Value.ToString();
                        DateTime repeatEnd;
                        try
                        {
                            repeatEnd = (DateTime)((JValue)c["endIteration"]).Value;
                        }
                        catch
                        {
                            repeatEnd = DateTime.MaxValue;
                        }
                        int priority = 0;
                        try
                        {
                            int.TryParse(((JValue)c["priority"]).Value.ToString(), out priority);
                        }
                        catch
                        {
                        }
                        if (endTime > DateTime.Now)
                        {
                            tasks.Add(new ContentTaskSettings(startTime, endTime, priority, target, (IContentStructureSettings<MediumSettings>)GetContent<T>(refType, refId, null, null, null, null, 0, 1, contents, templates, schedules, media)));
                        }
                        DateTime dt_start = startTime;
                        DateTime dt_end = endTime;
                        // The window end is fixed once per entry, so all repeats of that entry are
                        // compared with the same moment.
                        DateTime toDate = DateTime.Now.AddDays(7);
                        while (dt_start < toDate && dt_start < repeatEnd)
                        {
                            bool stop = false;
                            switch (repeat.ToLower())
                            {
                                case "daily":
                                    dt_start = dt_start.AddDays(1);
                                    dt_end = dt_end.AddDays(1);
                                    if (dt_start < toDate && dt_start < repeatEnd && dt_end > DateTime.Now)
                                    {
                                        if (repeatEnd < dt_end) dt_end = repeatEnd;
                                        tasks.Add(new ContentTaskSettings(dt_start, dt_end, priority, target, (IContentStructureSettings<MediumSettings>)GetContent<T>(refType, refId, null, null, null, null, 0, 1, contents, templates, schedules, media)));
                                    }
                                    else stop = true;
                                    break;
                                case "weekdays":
                                    do
                                    {
                                        dt_start = dt_start.AddDays(1);
                                        dt_end = dt_end.AddDays(1);
                                    } while (dt_start.DayOfWeek == DayOfWeek.Saturday || dt_start.DayOfWeek == DayOfWeek.Sunday);
                                    if (dt_start < toDate && dt_start < repeatEnd && dt_end > DateTime.Now)
                                    {
                                        if (repeatEnd < dt_end) dt_end = repeatEnd;
                                        tasks.Add(new ContentTaskSettings(dt_start, dt_end, priority, target, (IContentStructureSettings<MediumSettings>)GetContent<T>(refType, refId, null, null, null, null, 0, 1, contents, templates, schedules, media)));
                                    }
                                    else stop = true;
                                    break;
                                case "weekly":
                                    dt_start = dt_start.AddDays(7);
                                    dt_end = dt_end.AddDays(7);
                                    if (dt_start < toDate && dt_start < repeatEnd && dt_end > DateTime.Now)
                                    {
                                        if (repeatEnd < dt_end) dt_end = repeatEnd;
                                        tasks.Add(new ContentTaskSettings(dt_start, dt_end, priority, target, (IContentStructureSettings<MediumSettings>)GetContent<T>(refType, refId, null, null, null, null, 0, 1, contents, templates, schedules, media)));
                                    }
                                    else stop = true;
                                    break;
                                case "monthly":
                                    dt_start = dt_start.AddMonths(1);
                                    dt_end = dt_end.AddMonths(1);
                                    if (dt_start < toDate && dt_start < repeatEnd && dt_end > DateTime.Now)
                                    {
                                        if (repeatEnd < dt_end) dt_end = repeatEnd;
                                        tasks.Add(new ContentTaskSettings(dt_start, dt_end, priority, target, (IContentStructureSettings<MediumSettings>)GetContent<T>(refType, refId, null, null, null, null, 0, 1, contents, templates, schedules, media)));
                                    }
                                    else stop = true;
                                    break;
                                default:
                                    stop = true;
                                    break;
                            }
                            if (stop) break;
                        }
                    }
                }
            }
            return tasks;
        }

        /// <summary>
        /// Tells whether swap i starts inside an earlier swap's interval, start inclusive and end
        /// exclusive, and should take over from it. Every earlier swap is checked, and the priority
        /// of the last overlapping one is kept. The result is false when swap i's priority is lower
        /// than that. Example: A 10:00-11:00 with priority 2 and B at 10:30 with priority 1 gives
        /// false; B with priority 2 gives true. Index errors return false.
        /// </summary>
        private bool CheckTimeInterval(int i, List<Tuple<DateTime, string, string, int, DateTime, string>> endTimeSwapsOrdered)
        {
            bool overlap = false;
            int priority = -1;
            try
            {
                if (i > 0)
                {
                    for (int y = 0; y < i; y++)
                    {
                        if (endTimeSwapsOrdered[i].Item1 >= endTimeSwapsOrdered[y].Item1 && endTimeSwapsOrdered[i].Item1 < endTimeSwapsOrdered[y].Item5)
                        {
                            priority = endTimeSwapsOrdered[y].Item4;
                            overlap = true;
                        }
                    }
                }
                if (overlap && endTimeSwapsOrdered[i].Item4 < priority) overlap = false;
            }
            catch
            {
                overlap = false;
            }

            return overlap;
        }

        /// <summary>
        /// Builds a SettingsNode tree from nested name, value and children. A missing name or value
        /// becomes an empty string, and children must be objects. A null node gives null, which the
        /// child loop skips.
        /// </summary>
        private SettingsNode CreateInnerSettings(JObject node)
        {
            SettingsNode setNode = null;
            if (node != null)
            {
                string name = node["name"] != null ? ((JValue)node["name"]).Value.ToString() : string.Empty;
                string value = node["value"] != null ? ((JValue)node["value"]).Value.ToString() : string.Empty;
                List<SettingsNode> children = new List<SettingsNode>();
                if (node["children"] != null)
                {
                    foreach (JObject child in (JArray)node["children"])
                    {
                        SettingsNode chil = CreateInnerSettings(child);
                        if (chil != null) children.Add(chil);
                    }
                }
                setNode = new SettingsNode(name, value, children, null);
            }

            return setNode;
        }



        /// <summary>
        /// Returns null unless endType is present. endType is matched case-insensitively against
        /// ContentEndedType, and an unknown name throws. timeLength is seconds in invariant
        /// culture, so 12.5 gives 12.5 s. A non-null endTime is parsed again from its text with
        /// DateTime.Parse.
        /// </summary>
        private PlayLength GetPlayLength(JObject node)
        {
            PlayLength playLength = null;
            if (node != null && node["endType"] != null)
            {

                PlayLength.ContentEndedType type = (PlayLength.ContentEndedType)Enum.Parse(typeof(PlayLength.ContentEndedType), ((JValue)node["endType"]).Value.ToString(), true);
                TimeSpan? timeLength = node["timeLength"] != null ? (TimeSpan?)TimeSpan.FromSeconds(double.Parse(((JValue)node["timeLength"]).Value.ToString(), CultureInfo.InvariantCulture)) : default(TimeSpan?);
                if (node["repeat"] != null) int.Parse(((JValue)node["repeat"]).Value.ToString());
                DateTime? endTime = node["endTime"] != null && node["endTime"].Type != JTokenType.Null ? (DateTime?)DateTime.Parse(((JValue)node["endTime"]).Value.ToString()) : default(DateTime?);

                playLength = new PlayLength(type, timeLength, endTime);


            }
            return playLength;
        }

        /// <summary>
        /// Writes a play length for Compose. null gives an empty object, which GetPlayLength reads
        /// back as null because it has no endType. A missing time length is written as 0 seconds.
        /// </summary>
        private JObject SerializePlayLength(PlayLength playLength)
        {
            if (playLength == null)
                return new JObject();
            else
            {
                return new JObject(
                    new JProperty("endType",playLength.EndType.ToString()),
                    new JProperty("timeLength",playLength.TimeLength.HasValue?playLength.TimeLength.Value.TotalSeconds:0d),
                    new JProperty("endTime",playLength.PreciseEndTime)
                    );
            }
        }

        /// <summary>
        /// Reads the JValue as text and applies the string rules of the public overload.
        /// </summary>
        private Stretch GetStretching(JValue node)
        {
            return GetStretching(node.Value.ToString());
        }

        /// <summary>
        /// Maps a stretching name to Stretch case-insensitively. default means None, and empty or
        /// unknown names also give None, e.g. uniformtofill gives UniformToFill and zoom gives
        /// None.
        /// </summary>
        public static Stretch GetStretching(string value)
        {
            Stretch stretch = Stretch.None;// System.Windows.Media.Stretch
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    if (value == "default") value = "None";
                    stretch = (Stretch)Enum.Parse(typeof(Stretch), value, true);
                }
                catch
                {
                    stretch = Stretch.None;
                }
            }

            return stretch;
        }

        /// <summary>
        /// Rebuilds a plan with its parent, the parent's parent and so on attached, looking parents
        /// up by id among the same track's plans. An empty parent id, or one not found, leaves the
        /// plan unchanged.
        /// </summary>
        private MediaPlan GetMediaPlanRecursedWithParents(MediaPlan mPlan, string parentId, Dictionary<MediaPlan, string> plansAndParents)
        {
            MediaPlan newPlan = mPlan;
            if (!string.IsNullOrEmpty(parentId))
            {
                // Casting to a nullable pair makes FirstOrDefault return null instead of a default
                // pair when no plan has that id.
                var parent = plansAndParents.Where(kv => kv.Key.Id == parentId).Select(kv => (KeyValuePair<MediaPlan, string>?)kv).FirstOrDefault();
                if (parent != null)
                {
                    MediaPlan parentPlan = GetMediaPlanRecursedWithParents(parent.Value.Key, parent.Value.Value, plansAndParents);
                    newPlan = new MediaPlan(mPlan.Id, parentPlan, mPlan.Name, mPlan.StartDate, mPlan.EndDate, mPlan.EventLength, mPlan.Info, mPlan.IntervalDefinition);
                }
            }
            return newPlan;
        }
        /// <summary>
        /// Writes info, the media used by the media modules and the visual controller's first
        /// screen; the other sections are not written.
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public string Compose(Lorvalor.Platform.Configuration.Settings.ContentSettings settings)
        {
            JArray mediaArray;
            JObject main = new JObject(); // ROOT
            // Only version, created and source are written back, and device is written as an empty
            // string; updated, location, name and city are left out.
            if (settings.Info != null)
            {
                JProperty infoProp = new JProperty("info", new JObject(
                            new JProperty("version", settings.Info.Version),
                            new JProperty("created", settings.Info.Created),
                            new JProperty("source", settings.Info.Source),
                            new JProperty("device", string.Empty)
                        ));
                main.Add(infoProp);
            }
            if (settings.CommunicationsLowLevel != null) { }
            if (settings.CommunicatorHighLevel != null) { }
            if (settings.IOs != null) { }
            if (settings.Logics != null) { }
            if (settings.Media != null)
            {
                try
                {
                    mediaArray = new JArray();
                    // Media are taken from each module's UsedContent in module order, so media
                    // that no module uses are not written. Fractions go back to percentages, so
                    // volume 0.4 is written as 40.
                    settings.Media.ForEach(li =>
                    {
                        if (li.Content != null && li.Content.UsedContent != null)
                        {
                            li.Content.UsedContent.ForEach(content =>
                            {
                                JObject mediaItem = new JObject(
                                    new JProperty("id", content.Id),
                                    new JProperty("name", content.Name),
                                    new JProperty("filename", content.FileName),
                                    new JProperty("url", content.UriPath?.OriginalString ?? ""),
                                    new JProperty("hash", content.Hash),
                                    new JProperty("type", content.MimeType),
                                    new JProperty("stretching", content.Stretch.ToString()),
                                    new JProperty("transparency", (content.Transparency * 100.0)),
                                    new JProperty("playLength", SerializePlayLength(content.DefaultLength)),
                                    new JProperty("volume", (content.Volume * 100.0))
                                );

                                mediaArray.Add(mediaItem);
                            });
                        }
                    });
                    JProperty mediaProp = new JProperty("commonContent",
                        new JObject(new JProperty("medium", mediaArray)));
                    main.Add(mediaProp);
                }
                catch (Exception ex)
                {
                    _logger?.Error(this, ex);
                }
            }
            if (settings.Tasks != null) { }
            if (settings.Updaters != null) { }
            if (settings.VisualController != null)
            {
                try
                {
                    // Only the first AppLayout entry is written, as a screen whose name repeats
                    // its id and whose ref type is always layout. An empty AppLayout throws; the
                    // exception is logged and the visualController section is left out.
                    JArray screen = new JArray();
                    screen.Add(new JObject(
                        new JProperty("id", settings.VisualController.AppLayout.First().Key.Id),
                        new JProperty("name", settings.VisualController.AppLayout.First().Key.Id),
                        new JProperty("ref", new JObject(
                            new JProperty("type", "layout"),
                            new JProperty("id", settings.VisualController.AppLayout.First().Value.Id)))
                        ));

                    JProperty visCon = new JProperty("visualController", new JObject(
                        new JProperty("screen", screen),
                        new JProperty("id", settings.VisualController.Id),
                        new JProperty("type", settings.VisualController.Type),
                        new JProperty("volume", settings.VisualController.GlobalVolume * 100.0)
                        ));
                    main.Add(visCon);
                }
                catch (Exception ex)
                {
                    _logger?.Error(this, ex);
                }
            }

            return main.ToString();
        }

        /// <summary>
        /// Produces a whole document wrapped in main from the settings' info, controller and media,
        /// using a fixed structure: one mainPlayer module playing mainPlaylist indefinitely, a
        /// linear playlist with one track per used medium, and mainLayout with one full-size item
        /// showing mainPlayer. No part is guarded, so missing info, controller, screens or media
        /// content throws.
        /// </summary>
        public string ComposeUSBConfig(Lorvalor.Platform.Configuration.Settings.ContentSettings settings)
        {
            JObject main = new JObject(); // ROOT
            


            #region INFO SETTINGS
            JProperty infoProp = new JProperty("info", new JObject(
                new JProperty("version", settings.Info.Version),
                new JProperty("created", settings.Info.Created),
                new JProperty("source", "LorvalorUsbConfigurator"),
                new JProperty("device", "LorvalorUsbConfigurator")
            ));

            main.Add(infoProp);
            #endregion

            #region VISUAL CONTROLLER SETTINGS
            JArray screen = new JArray();
            screen.Add(new JObject(
                new JProperty("id", settings.VisualController.AppLayout.First().Key.Id),
                new JProperty("name", settings.VisualController.AppLayout.First().Key.Id),
                new JProperty("ref", new JObject(
                    new JProperty("type", "layout"),
                    new JProperty("id", "mainLayout")
                    ))
                ));

            // Numbers are written as strings here. The parser reads every such value through
            // Value.ToString, so "100" and 100 read back the same.
            JProperty visCon = new JProperty("visualController", new JObject(
                new JProperty("screen", screen),
                new JProperty("id", settings.VisualController.Id),
                new JProperty("type", settings.VisualController.Type),
                new JProperty("volume", (settings.VisualController.GlobalVolume * 100.0).ToString())
            ));
            main.Add(visCon);
            #endregion

            #region MODULE SETTINGS
            JArray moduleMedias = new JArray();
            // The id mainPlayer contains main, so when this document is parsed again the player's
            // content goes through CreateTimeSwapPlaylist and CreateContentTasks. The screen ref
            // to mainLayout also makes it the layout that receives hidden-content twins.
            JObject mainPlayer = new JObject(
                new JProperty("id", "mainPlayer"),
                new JProperty("type", "LorvalorPlayer"),
                new JProperty("timeout", "0"),
                new JProperty("stretching", "fill"),
                new JProperty("volume", "100"),
                new JProperty("logLevel", "3"),
                new JProperty("transition", "fade"),
                new JProperty("mute", "0"),
                new JProperty("message", ""),
                new JProperty("content", new JObject(
                    new JProperty("type", "playlist"),
                    new JProperty("id", "mainPlaylist")
                    )),
                new JProperty("playLength", new JObject(
                    new JProperty("endType", "indefinite")
                    ))
                );
            
            moduleMedias.Add(mainPlayer);
            JProperty modules = new JProperty("module", new JObject(
                new JProperty("media", moduleMedias)));
            main.Add(modules);
            #endregion

            #region MEDIUM SETTINGS
            JArray mediaArray = new JArray();          
            settings.Media.ForEach(li => {
                li.Content.UsedContent.ForEach(content =>
                {
                    JObject mediaItem = new JObject(
                        new JProperty("id", content.Id),
                        new JProperty("name", content.Name),
                        new JProperty("filename", content.FileName),
                        new JProperty("url", content.UriPath?.OriginalString ?? ""),
                        new JProperty("hash", content.Hash),
                        new JProperty("type", content.MimeType),
                        new JProperty("stretching", content.Stretch.ToString()),
                        new JProperty("transparency", (content.Transparency * 100.0).ToString()),
                        new JProperty("playLength", SerializePlayLength(content.DefaultLength)),
                        new JProperty("volume", (content.Volume * 100.0).ToString())
                        );

                    mediaArray.Add(mediaItem);
                });
            });
            #endregion

            #region PLAYLIST SETTINGS
            JArray playlistArray = new JArray();
            JArray tracksArray = new JArray();

            settings.Media.ForEach(li =>
            {
                li.Content.UsedContent.ForEach(content =>
                {
                    // Each track refers to its medium with type media, which GetContent treats
                    // like medium. Its duration is the medium's default time length in seconds, or
                    // 0, and its volume is full.
                    var track = new JObject(
                        new JProperty("ref", new JObject(
                            new JProperty("type", "media"),
                            new JProperty("id", content.Id)
                            )),
                        new JProperty("schedule", new JObject(
                            new JProperty("duration", (content.DefaultLength != null) ? ((content.DefaultLength.TimeLength.HasValue) ? content.DefaultLength.TimeLength.Value.TotalSeconds : 0) : 0),
                            new JProperty("volume", 100)
                            ))
                        );
                    tracksArray.Add(track);
                });
            });

                JObject mainPlaylist = new JObject(
                new JProperty("id", "mainPlaylist"),
                new JProperty("name", "mainPlaylist"),
                new JProperty("transparency", "0"),
                new JProperty("scheduler", new JObject(
                    new JProperty("type", "linear"))),
                new JProperty("playLength", new JObject()),
                new JProperty("tracks", tracksArray)
                );
            playlistArray.Add(mainPlaylist);
            #endregion
            #region LAYOUT SETTINGS
            JArray layoutArray = new JArray();
            JArray itemsArray = new JArray();
            // The single item covers the layout from 0,0 with width and height 100 and shows the
            // mainPlayer module. The empty borderColor and borderWidth read back as black and 0.
            JObject mainItem = new JObject(
                new JProperty("id", "mainItem"),
                new JProperty("name", "mainItem"),
                new JProperty("posX", "0"),
                new JProperty("posY", "0"),
                new JProperty("posZ", "0"),
                new JProperty("width", "100"),
                new JProperty("height", "100"),
                new JProperty("areaColor", ""),
                new JProperty("borderColor", ""),
                new JProperty("borderWidth", ""),
                new JProperty("ref", new JObject(
                    new JProperty("type", "module"),
                    new JProperty("id", "mainPlayer")
            ))
            );
            itemsArray.Add(mainItem);
            // An empty bgColor gives no background brush on reading, and the empty bgImage object
            // has no ref, so no background module is created.
            var mainLayout = new JObject(
                new JProperty("id", "mainLayout"),
                new JProperty("name", "mainLayout"),
                new JProperty("bgColor", ""),
                new JProperty("bgImage", new JObject()),
                new JProperty("borders", ""),
                new JProperty("transparency", "0"),
                new JProperty("items", itemsArray)
                );

            layoutArray.Add(mainLayout);
            // commonContent carries the medium array together with playlist and layout.
            JProperty layoutProp = new JProperty("commonContent", new JObject(
                new JProperty("medium", mediaArray),
                new JProperty("playlist", playlistArray),
                new JProperty("layout", layoutArray)
            ));
            main.Add(layoutProp);
            #endregion

            return new JObject(new JProperty("main", main)).ToString();

        }

        

        /// <summary>
        /// Turns a bit mask into seven flags, bit 0 for index 0 (Monday in the task schedule) up to
        /// bit 6. For example, 31 (binary 0011111) enables Monday to Friday, and 96 enables only
        /// Saturday and Sunday. A missing token enables every day, and a non-integer throws.
        /// </summary>
        private bool[] GetDaysOfWeek(JToken obj)
        {
            if (obj != null)
            {
                var mask = int.Parse(obj.ToString());
                var days = new bool[7];
                for (int i = 0; i < 7; i++)
                {
                    days[i] = ((mask >> i) & 1) != 0;
                }
                return days;
            }
            return new[] { true, true, true, true, true, true, true };
        }
    }
}
