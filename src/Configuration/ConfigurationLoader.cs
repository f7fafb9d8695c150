namespace Configuration
{
    /// <summary>
    /// The download options, saved and loaded with the program's settings by ListingScraper.
    /// </summary>
    public class ConfigurationLoader
    {
        /// <summary>The last shop address (INI key "shop").</summary>
        public string Prefix = "";

        /// <summary>Sale properties (销售属性).</summary>
        public bool HasPrefix = true;

        /// <summary>Sale-property pictures (销售属性图).</summary>
        public bool Initialized = true;

        /// <summary>Description pictures for the picture move (宝贝描述图).</summary>
        public bool Started;

        /// <summary>Mobile description (手机描述).</summary>
        public bool Pending;

        /// <summary>Main-picture video (下载视频).</summary>
        public bool Failed;

        /// <summary>Remove links from the description (去超链接).</summary>
        public bool Paused;

        /// <summary>Merchant code (商家编码).</summary>
        public bool Stopped = true;

        /// <summary>Drop small or broken description pictures.</summary>
        public bool Verified = true;

        /// <summary>Picture processing on.</summary>
        public bool Completed;

        /// <summary>Watermark.</summary>
        public bool Cancelled;

        /// <summary>First filter.</summary>
        public bool Retried;

        /// <summary>Second filter.</summary>
        public bool Locked;

        /// <summary>Crop margin for the left, top and right edges.</summary>
        public int RetryCount;

        /// <summary>Crop margin for the bottom edge.</summary>
        public int MaxRetries;

        /// <summary>Re-encode pictures.</summary>
        public bool FT7p5VxFIH;

        /// <summary>JPEG quality of re-encoded pictures.</summary>
        public long EMhpFmmMyQ = 90L;

        /// <summary>The picture-move folder.</summary>
        public string ImageMoveDirectory = SoftwareActivation.SoftwareCheck.DataPath + "Temp\\";
    }
}
