/*
 * Overrides only the class name, CanvasFacebook, that the inherited remote loader works with.
 */
using UnityEngine;
using Shared;

namespace Facebook
{
	public class CanvasFacebookLoader : global::FB.RemoteFacebookLoader {
		protected override string className {get{return "CanvasFacebook";}}

	}
}
