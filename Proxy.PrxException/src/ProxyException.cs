/*
 * Defines the exception types the proxy code throws, each a thin wrapper that only forwards a
 * message and an optional inner exception to its base constructor. ProxyException sits under
 * System.Exception, and every other type here derives from it except ProxySecurityException, which
 * derives from Exception directly. Callers can therefore catch ProxyException to handle most proxy
 * failures in one place. ProxySDKException is the only type that adds state: a numeric result
 * code, a hexadecimal form of that code and a separate error text. That state is filled only by
 * its four-argument constructor.
 */
using System;
using System.Security.Permissions;

namespace Proxy.PrxException
{
    /// <summary>
    /// Derives from ProxyException, so a handler for ProxyException also receives it; it adds no
    /// state of its own.
    /// </summary>
    public class ProxyWebException : ProxyException
    {
        /// <summary>
        /// With no message given, the base Exception supplies its own default message text.
        /// </summary>
        public ProxyWebException()
        {

        }
        /// <param name="message">错误信息</param>
        public ProxyWebException(string message) : base(message)
        {

        }
        /// <param name="message">错误信息</param>
        /// <param name="innerException">内部异常</param>
        public ProxyWebException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    /// <summary>
    /// 自定义异常 [连接代服务器异常]
    /// </summary>
    public class ProxyConnectionUrlException : ProxyException
    {
        public ProxyConnectionUrlException()
        {

        }
        /// <param name="message">错误信息</param>
        public ProxyConnectionUrlException(string message) : base(message)
        {

        }
        /// <param name="message">错误信息</param>
        /// <param name="innerException">内部异常</param>
        public ProxyConnectionUrlException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    /// <summary>
    /// A forms-login failure type; it carries nothing beyond the message and inner exception passed
    /// to the base.
    /// </summary>
    public class ProxyFormsLoginFailedException : ProxyException
    {
        public ProxyFormsLoginFailedException()
        {

        }
        /// <param name="message">错误信息</param>
        public ProxyFormsLoginFailedException(string message) : base(message)
        {

        }
        /// <param name="message">错误信息</param>
        /// <param name="innerException">内部异常</param>
        public ProxyFormsLoginFailedException(string message, Exception innerException) : base(message, innerException)
        {
            
        }
    }

    /// <summary>
    /// 自定义异常 [网关Context为空]
    /// </summary>
    public class ProxyGatewayContextNullException : ProxyException
    {
        public ProxyGatewayContextNullException()
        { 

        }
        /// <param name="message">错误信息</param>
        public ProxyGatewayContextNullException(string message) : base(message)
        {
           
        }
        /// <param name="message">错误信息</param>
        /// <param name="innerException">内部异常</param>
        public ProxyGatewayContextNullException(string message, Exception innerException) :base(message, innerException)
        {
         
        }
    }

    /// <summary>
    /// Despite lacking the Proxy prefix, it still derives from ProxyException and is caught by
    /// handlers for that type.
    /// </summary>
    public class InvalidSessionStartException : ProxyException
    {
        public InvalidSessionStartException()
        {
           
        }
        /// <param name="message">错误信息</param>
        public InvalidSessionStartException(string message) : base(message)
        {
          
        }
        /// <param name="message">错误信息</param>
        /// <param name="innerException">内部异常</param>
        public InvalidSessionStartException(string message, Exception innerException) : base(message, innerException)
        {
            
        }
    }

    /// <summary>
    /// 自定义异常 [数据库操作异常]
    /// </summary>
    public class ProxyDataException : ProxyException
    {
        public ProxyDataException()
        {
            
        }
        /// <param name="message">错误信息</param>
        public ProxyDataException(string message) : base(message)
        {
           
        }
        /// <param name="message">错误信息</param>
        /// <param name="innerException">内部异常</param>
        public ProxyDataException(string message, Exception innerException) : base(message, innerException)
        {
           
        }
    }
    
    /// <summary>
    /// 自定义异常 [通用异常]
    /// </summary>
    public class ProxyException : Exception
    {
        /// <summary>
        /// All constructors pass their arguments straight to System.Exception without adding data.
        /// </summary>
        public ProxyException()
        {
                
        }
        /// <param name="message">错误信息</param>
        public ProxyException(string message) : base(message)
        {
            
        }
        /// <param name="message">错误信息</param>
        /// <param name="innerException">内部异常</param>
        public ProxyException(string message, Exception innerException) : base(message, innerException)
        {
           
        }
    }
    
    /// <summary>
    /// 自定义异常 [安全检查异常]
    /// </summary>
    public class ProxySecurityException : Exception
    {
        /// <summary>
        /// Because this type derives from Exception and not ProxyException, a catch block for
        /// ProxyException lets it propagate.
        /// </summary>
        public ProxySecurityException()
        {
            
        }
        /// <param name="message">错误信息</param>
        public ProxySecurityException(string message) : base(message)
        {

        }
        /// <param name="message">错误信息</param>
        /// <param name="innerException">内部异常</param>
        public ProxySecurityException(string message, Exception innerException) : base(message, innerException)
        {
            
        }
    }
    
    /// <summary>
    /// 自定义异常 [Sdk异常]
    /// </summary>
    public class ProxySDKException : ProxyException
    {
        /// <summary>
        /// Stays 0 unless the four-argument constructor runs; the one- and zero-argument
        /// constructors never assign it.
        /// </summary>
        private int prxHResult;

        /// <summary>
        /// Starts as an empty string, so PrxErrorCode returns empty instead of null when the
        /// four-argument constructor was not used.
        /// </summary>
        private string prxErrorCode = String.Empty;
        
        /// <summary>
        /// Also starts empty, but the four-argument constructor overwrites it with pEI as given,
        /// which may be null.
        /// </summary>
        private string prxErrorInfo = String.Empty;
        
        public ProxySDKException()
        {
            
        }
        /// <param name="message">错误信息</param>
        public ProxySDKException(string message) : base(message)
        {
           
        }
        /// <param name="message">错误信息</param>
        /// <param name="innerException">内部异常</param>
        public ProxySDKException(string message, Exception innerException, int pHR, string pEI) : base(message, innerException)
        {
            // The raw code is stored first because the formatted code on the next step is derived
            // from it.
            this.prxHResult = pHR;
            // Formats the code as lowercase hex with a 0x prefix and no padding; 255 gives "0xff",
            // and a negative int prints its two's-complement bits, so -2147467259 gives
            // "0x80004005".
            this.prxErrorCode = string.Format("0x{0:x}", this.prxHResult);
            this.prxErrorInfo = pEI;
        }
        /// <summary>
        /// Read-only; the value is fixed when the exception is constructed.
        /// </summary>
        public int PrxHResult
        {
            get
            {
                return this.prxHResult;
            }
        }
        /// <summary>
        /// Holds the hex text computed in the four-argument constructor.
        /// </summary>
        public string PrxErrorCode
        {
            get
            {
                return this.prxErrorCode;
            }
        }
        /// <summary>
        /// Returns the text passed as pEI, separate from the exception's Message.
        /// </summary>
        public string PrxErrorInfo
        {
            get
            {
                return this.prxErrorInfo;
            }
        }
    }
}
