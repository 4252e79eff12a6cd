/*
 * Stores a host's platform id, product id and four-part software version, and classifies the
 * platform by the high byte of PlatformId.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
	{
	public class HostVersionInfo
		{
		/// <summary>
		/// SoftwareVersion holds major, minor, maintenance and build, in that order; missing
		/// entries read as 0.
		/// </summary>
		public HostVersionInfo(ushort PlatformId, ushort ProductId, ushort[] SoftwareVersion)
			{
			this.PlatformId = PlatformId;
			this.ProductId = ProductId;

			// Array.Resize pads a short or null array with zeros and drops entries past four. It
			// only rebinds the parameter, so the caller's array is left unchanged.
			System.Array.Resize(ref SoftwareVersion, 4);
			this.MajorVersion = SoftwareVersion[0];
			this.MinorVersion = SoftwareVersion[1];
			this.MaintenanceVersion = SoftwareVersion[2];
			this.BuildNumber = SoftwareVersion[3];
			}

		public ushort PlatformId
			{
			get;
			protected set;
			}

		public ushort ProductId
			{
			get;
			protected set;
			}

		public ushort MajorVersion
			{
			get;
			protected set;
			}

		public ushort MinorVersion
			{
			get;
			protected set;
			}

		public ushort MaintenanceVersion
			{
			get;
			protected set;
			}

		public ushort BuildNumber
			{
			get;
			protected set;
			}


		/// <summary>
		/// Only the high byte counts. For example, 0xD123 masks to 0xD100, which is below 0xE000,
		/// so it reads as Windows.
		/// </summary>
		public bool IsWindows()
			{
			return (this.PlatformId & 0xff00) < 0xe000;
			}

		/// <summary>
		/// Only a high byte of exactly 0xE0 means Mac, so 0xE0FF qualifies while 0xF000 is neither
		/// Mac nor Windows.
		/// </summary>
		public bool IsMac()
			{
			return (this.PlatformId & 0xff00) == 0xe000;
			}

		}
	}
