#!/usr/bin/env bash
# Starts the rates service replacement on 127.0.0.1, points the provider at it and runs the host
# example on an input file.      ./start.sh [input file]   (default: example/input.txt)
set -euo pipefail
cd "$(dirname "$0")"
port=${GER_RATES_PORT:-5080}
dotnet build GlobalExchangeRates.sln -nologo -v q
dotnet stubs/RatesService/bin/Debug/net10.0/RatesService.dll "$port" --parent $$ &
trap 'kill $! 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null; do sleep 0.2; done
GER_RATES_SERVICE_URL=http://127.0.0.1:$port dotnet stubs/Host/bin/Debug/net10.0/Host.dll "${1:-example/input.txt}"
