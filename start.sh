#!/usr/bin/env bash
# Starts GTRozszerzenie against the SQL Server stand-in of stubs/ with its sample data (README).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build GTRozszerzenie.slnx -nologo -v q > /dev/null
export MONO_IOMAP=all
konfiguracja="/usr/share/InsERT/InsERT GT/Subiekt.xml"
if [ ! -f "$konfiguracja" ]; then
  mkdir -p "$(dirname "$konfiguracja")"
  cp stubs/Subiekt.xml "$konfiguracja"
fi
coproc SERWER { exec dotnet stubs/SqlServerStub/bin/Debug/net10.0/SqlServerStub.dll stubs/dane sa Haslo123; }
trap 'kill $SERWER_PID' EXIT
read -r -u "${SERWER[0]}" gotowy
echo "$gotowy"
mono src/GTRozszerzenie/bin/Debug/net48/GTRozszerzenie.exe
