using System.Configuration;

namespace Kernel
{
    /// <summary>
    /// Web服务器设置
    /// </summary>
    public static class Web
    {
        /// <summary>
        /// 舞曲数据的Web服务器地址, 取自配置项 WebServerDataUrl
        /// </summary>
        public static string WebServerDataUrl = ConfigurationManager.AppSettings["WebServerDataUrl"];
    }
}
