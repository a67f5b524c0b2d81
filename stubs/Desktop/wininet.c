/*
 * Stand-in for the Windows desktop's wininet.dll (Mono looks for libwininet.so): the connection
 * check the synchronizers make. Connected means a network interface is up and running; here the
 * servers the Viewer syncs from are on loopback, so loopback counts.
 */
#include <stddef.h>
#include <ifaddrs.h>
#include <net/if.h>

#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(int *lpdwFlags, int dwReserved)
{
	struct ifaddrs *list, *ifa;
	int up = 0;
	(void)dwReserved;
	if (getifaddrs(&list) != 0)
		return 0;
	for (ifa = list; ifa != NULL; ifa = ifa->ifa_next)
	{
		if ((ifa->ifa_flags & IFF_UP) && (ifa->ifa_flags & IFF_RUNNING))
			up = 1;
	}
	freeifaddrs(list);
	if (lpdwFlags != NULL)
		*lpdwFlags = up ? INTERNET_CONNECTION_LAN : 0;
	return up;
}
