/*
 * Wraps one boolean plug-in return value, which reads false until something sets it.
 */
namespace MELNOVO.CDMS.Common
{
	public class PlugInRetValue
	{
		/// <summary>
		/// 插件函数返回值
		/// </summary>
		public bool RetValue
		{
			set
			{
				bRetValue = value;
			}
			get
			{
				return(bRetValue);
			}
		}

		private bool bRetValue	= false;
	}
}
