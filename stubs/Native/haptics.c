/* Stand-in for the device's native side of HapticBridge (the iOS haptic engine, which Unity links into the
   app as "__Internal"): a plain device stand-in that prints the impact level it is given. */
#include <stdio.h>

void _iosShapticImpactOccured(int impactLevel)
{
    printf("[device] haptic impact %d\n", impactLevel);
    fflush(stdout);
}
