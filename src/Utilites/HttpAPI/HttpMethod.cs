namespace Uninstall.Utilites.HttpAPI
{
    /// <summary>
    /// http 请求方法
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// NotSet is first, so a default HttpMethod value means no method was chosen.
        /// </summary>
        NotSet ,
        GET,
        POST,
        PATCH,
        DELETE,
    }
}
