/*
 * Holds one name and value pair of the manager default settings as an Entity Framework complex
 * type. Both properties are nullable strings, so there is no factory method. Callers create an
 * instance with new and assign each property through the usual notifying setters.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Proxy.Data
{
	/// <summary>
	/// 管理器默认配置结果
	/// </summary>
	[EdmComplexTypeAttribute(NamespaceName = "Proxy.Data.Model", Name = "PIMSettingResult")]
	[Serializable()]
	[DataContract(IsReference = true)]
	public class PIMSettingResult : ComplexObject
	{
		/// <summary>
		/// 设置名称
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String SettingName
		{
			get { return _SettingName; }
			set
			{
				ReportPropertyChanging("SettingName");
				// Passing true allows a null name as well as a null value. Consumers must not
				// assume every row has a usable key.
				_SettingName = StructuralObject.SetValidValue(value, true, "SettingName");
				ReportPropertyChanged("SettingName");
			}
		}
		private global::System.String _SettingName;

		/// <summary>
		/// 设置值
		/// </summary>
		[EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[DataMember()]
		public global::System.String SettingValue
		{
			get { return _SettingValue; }
			set
			{
				ReportPropertyChanging("SettingValue");
				_SettingValue = StructuralObject.SetValidValue(value, true, "SettingValue");
				ReportPropertyChanged("SettingValue");
			}
		}
		private global::System.String _SettingValue;
	}
}
