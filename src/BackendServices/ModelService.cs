using BackendServices.Data;
using Newtonsoft.Json;
using Authentication = GoogleServices.FirebaseAuthentication.Authentication;

namespace BackendServices
{
    public static class ModelService
    {
        // content: the zipped .ebiv, previewImage: the png, both base64
        public static void UploadModel(string content, string previewImage)
        {
            BackendServiceHelper.CallMethod<object>("uploadModel", JsonConvert.SerializeObject(new UploadModelRequest
            {
                authToken = Authentication.CurrentUser.AuthToken,
                name = global::Data.Configuration.Instance.ProjectConfig.ModelName,
                previewImage = previewImage,
                visibility = ModelVisibility.PUBLIC,
                content = content
            }));
        }

        // the next page of models after lastId ("" for the first); filterIndex 0 newest, 1 oldest, 2 by name
        public static Model[] GetModels(string lastId, string search, int filterIndex)
        {
            return BackendServiceHelper.CallMethod<Model[]>("getModels",
                JsonConvert.SerializeObject(new GetModelsRequest { lastId = lastId, search = search, filterIndex = filterIndex }));
        }
    }
}
