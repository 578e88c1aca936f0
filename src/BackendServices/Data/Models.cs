/*
 * Plain data classes with public fields for backend calls. All four request types carry an
 * authToken string, either alone or with a payload such as app settings, system information, or an
 * uploaded model's name, preview image, description, visibility and content.
 */
using UnityEngine;
using Newtonsoft.Json;
using Vector3 = UnityEngine.Vector3;
using Quaternion = UnityEngine.Quaternion;


namespace BackendServices.Data
{
    public class Timestamp
    {
        /// <summary>
        /// Time is split into two long fields, seconds and nanoseconds. Neither field is combined
        /// with the other or range-checked here.
        /// </summary>
        public long _seconds;
        public long _nanoseconds;
    }

    public class TokenRequest
    {
        public string authToken;
    }

    public class UpdateAppSettingsRequest
    {
        public string authToken;
        public AppSettings settings;
    }

    public class UploadModelRequest
    {
        public string authToken;
        public string name;
        public string previewImage;
        public string description;
        public ModelVisibility visibility;
        public string content;
    }

    public enum ModelVisibility
    {
        PUBLIC,
        PRIVATE
    }

    public enum LicenceType
    {
        FREE,
        USER,
        ASSISTANT,
        MULTI_USER
    }
    
    public class UpdateSystemInformationRequest
    {
        public string authToken;
        public SystemInformation information;
    }

}
