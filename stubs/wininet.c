/* Stand-in for InternetSetCookie of the Windows internet library (wininet.dll), which only the
 * Windows browser host reads and which does not exist here. The build compiles it to
 * libwininet.so beside the program, where Mono finds it; it accepts each cookie and stores none,
 * since no browser here renders the page that would send it. */
int InternetSetCookie(const void *url, const void *name, const void *data)
{
    return 1;
}
