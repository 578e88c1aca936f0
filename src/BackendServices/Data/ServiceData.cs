/*
 * Plain field classes that Newtonsoft writes as backend request bodies or reads from their
 * answers. The field names are the JSON keys, so renaming one changes what is sent or read.
 */
namespace BackendServices.Data
{
    public class Model
    {
        public string id;
        public string name;
        public string previewImgUrl; // the preview image, base64
        public string content; // the zipped .ebiv, base64
    }

    public class GetModelsRequest
    {
        public string lastId;
        public string search;
        public int filterIndex;
    }

    public class EmailRequest
    {
        public string email;
    }

    public class HasValidLicenceResponse
    {
        public bool valid;
    }

    public class AppSettings
    {
        /// <summary>
        /// global:: makes this the app's Data.Language; inside BackendServices.Data, a plain
        /// Data.Language would resolve to this namespace instead.
        /// </summary>
        public global::Data.Language language;
        public float clickTriggerTime;
        public float cursorScale;
        public float volume;
    }

    public class SystemInformation
    {
        public string operatingSystem;
        public string machineName;
        public int processorCount;
    }
}
