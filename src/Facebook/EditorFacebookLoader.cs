/*
 * Gives the compiled loader an EditorFacebook component, fetched from FBComponentFactory with the
 * AddNew option.
 */
using Shared;

namespace Facebook
{

	public class EditorFacebookLoader : global::FB.CompiledFacebookLoader
	{
		protected override IFacebook fb {get{return FBComponentFactory.GetComponent<EditorFacebook> (IfNotExist.AddNew);}}
	
	}
}
