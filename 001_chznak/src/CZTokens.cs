/*
 * JSON shapes for a token exchange: a request with uuid and data, and an answer that holds a token
 * or error details.
 */
namespace chznak
{
    public class CZTokenQueryData
    {
        /// <summary>
        /// The attribute fixes the JSON key, so renaming the property leaves the wire format
        /// unchanged.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("uuid")]
        public string Uuid { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("data")]
        public string Data { get; set; }
    }

    public class CZTokenAnswereData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("token")]
        public string Token { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("code")]
        public string Code { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("error_message")]
        public string ErrorMessage { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("description")]
        public string Description { get; set; }
        
    }
}
