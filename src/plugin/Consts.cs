/*
 * Two parameterless callbacks, signalling that a login or a logout has completed.
 */
namespace com.alrivex.battlecat.plugin
{
	public delegate void onLoginComplete();
	public delegate void onLogoutComplete();
}
