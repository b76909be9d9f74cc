/*
 * Gives the loader its fb as the AndroidFacebook component from FBComponentFactory.
 */
using UnityEngine;

namespace Facebook {
	public class AndroidFacebookLoader : CompiledFacebookLoader {
		protected override IFacebook fb {
			get {
				return FBComponentFactory.GetComponent<AndroidFacebook>();
			}
		}
	}
}
