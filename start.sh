#!/bin/bash
# Starts a program as a user runs it, under Mono, after `dotnet build SimpleSlideShow.slnx`:
#   ./start.sh viewer [/startup]         the SimpleSlideShow Viewer
#   ./start.sh manager                   the SimpleSlideShow Manager
#   ./start.sh screensaver /s|/c|/p ID   the Viewer as a screen saver (a copy named SimpleSlideShow.scr)
# It puts the desktop stand-in (stubs/Desktop: the browser) on PATH and makes sure Mono's registry has
# HKCU\Control Panel\Desktop, as Windows does.
here=$(cd "$(dirname "$0")" && pwd)
config=${CONFIGURATION:-Debug}
viewer=$here/002_SimpleSlideShowViewer/src/SimpleSlideShowViewer/bin/$config/net48
manager=$here/001_SimpleSlideShowEditor/src/SimpleSlideShowEditor/bin/$config/net48
export MONO_IOMAP=all PATH="$here/stubs/Desktop:$PATH"
mkdir -p "$HOME/.mono/registry/CurrentUser/control panel/desktop"
what=$1
shift
case $what in
	viewer) exec mono "$viewer/SimpleSlideShowViewer.exe" "$@" ;;
	manager) exec mono "$manager/SimpleSlideShowManager.exe" "$@" ;;
	screensaver)
		cp "$viewer/SimpleSlideShowViewer.exe" "$viewer/SimpleSlideShow.scr"
		cp "$viewer/SimpleSlideShowViewer.exe.config" "$viewer/SimpleSlideShow.scr.config" 2>/dev/null
		exec mono "$viewer/SimpleSlideShow.scr" "$@" ;;
	*) echo "usage: $0 viewer|manager|screensaver [arguments]" >&2; exit 2 ;;
esac
