namespace Proxy.Mono.Common.Host {
	public enum VisualEffectsFlags {
		/// <summary>
		/// Each set bit turns an effect off, so 0 leaves every effect on.
		/// </summary>
		veNone						= 0x0000,       // None is a special value that cannot be ORed with any other value.
		veActiveDesktop				= 0x0001,       // If set, suppress active desktop visual effects.
		veWallPaper					= 0x0002,       // If set, suppress wallpaper visual effects.
		veMouseEffects				= 0x0004,       // If set, suppress mouse visual effects (e.g., hovering), trailing, shadows, etc.
		veFontSmoothing				= 0x0008,       // If set, suppress font smoothing visual effects.
		veWindowEffects				= 0x0010,       // If set, suppress window effects like animation, menu shadows, etc.
		veFullDrag					= 0x0020,       // If set, suppress window full-drag visual effects.
		veScreenSaver				= 0x0040,       // If set, suppress screen saver.
		/// <summary>
		/// 0x7f is bits 0x01 through 0x40: every effect but aero glass.
		/// </summary>
		v50_veAllEffects			= 0x007f,       // If set, suppress everything except aero glass.  This matches what was in 8.00.
		veAeroGlass					= 0x0080,       // If set, suppress aero glass.
		/// <summary>
		/// 0xff is 0x7f plus aero glass.
		/// </summary>
		veAllEffects				= 0x00ff,       // If set, suppress absolutely everything.
	}
}
