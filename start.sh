#!/usr/bin/env bash
# Starts the program with its stand-ins: MariaDB (the schema and the demo plant db/plant.sql on the first run),
# stubs/Hosts (PLC, WMS and robot system on loopback) and GARVOZA.WCS, under xvfb-run when there is no display.
set -euo pipefail
cd "$(dirname "$0")"
bash db/setup.sh --keep
if [ "$(mariadb -N -e 'select count(*) from WELVETRA_WCS.T_Base_Device')" -le 1 ]; then
    mariadb WELVETRA_WCS < db/plant.sql
fi
dotnet build stubs/Hosts/Hosts.csproj -v q -nologo
dotnet build src/GARVOZA.WCS.csproj -v q -nologo
mono stubs/Hosts/bin/Debug/net48/Hosts.exe > hosts.log 2>&1 &
hosts=$!
trap 'kill $hosts' EXIT
cd src/bin/Debug/net48
if [ -n "${DISPLAY:-}" ]; then mono GARVOZA.WCS.exe; else xvfb-run -a -s '-screen 0 1280x900x24' mono GARVOZA.WCS.exe; fi
