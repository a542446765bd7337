#!/bin/bash
# Installs what a new Debian 12 machine lacks to build, test and run the back end (run as root or through sudo).
# Idempotent: does nothing when every package is already there. The .NET SDK (10) must be on PATH as `dotnet`.
set -e
PKGS="mono-complete mono-fastcgi-server4 nginx-light mariadb-server mosquitto mosquitto-clients"
FALTAN=$(for p in $PKGS; do dpkg-query -W -f='${Status}\n' "$p" 2>/dev/null | grep -q '^install ok installed' || echo "$p"; done)
if [ -n "$FALTAN" ]; then
    SUDO=; [ "$(id -u)" = 0 ] || SUDO=sudo
    echo "install.sh: installing" $FALTAN
    $SUDO env DEBIAN_FRONTEND=noninteractive apt-get update -qq
    $SUDO env DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends $FALTAN </dev/null >/dev/null
fi
command -v dotnet >/dev/null || { echo "install.sh: the .NET SDK 10 (dotnet) is missing: see https://learn.microsoft.com/dotnet/core/install/linux-debian" >&2; exit 1; }
echo "install.sh: all present"
