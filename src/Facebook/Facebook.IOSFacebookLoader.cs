namespace Facebook
{
	/// <summary>
	/// 이 게임에서는 Facebook이 필요 없으나 (iOS에서만 쓰이는 UI인 Siri UI에 Facebook유저 아이콘을 넣기 위해 이 코드 사용)
	/// </summary>
	public class IOSFacebookLoader : CompiledFacebookLoader
	{
		/// <summary>
		/// Resolves the iOS Facebook implementation through the SDK component factory.
		/// </summary>
		protected override IFacebook fb {
			get {
				return FBComponentFactory.GetComponent<IOSFacebook>();
			}
		}
	}
}
