/*
 * Internal contract for a Twitter backend: log in and out, session lookup, email request, and
 * composing with a card and hashtags.
 */
namespace Fabric.Internal.Twitter
{
	internal interface ITwitter
	{
		void LogIn();
		void LogOut();
		global::Fabric.Twitter.TwitterSession Session();
		void RequestEmail(global::Fabric.Twitter.TwitterSession session);
		void Compose(global::Fabric.Twitter.TwitterSession session, global::Fabric.Twitter.Card card, string[] hashtags);
	}
}
