#!/bin/bash
# Builds both parts and the licence service stand-in (stubs/), starts the stand-in on a local
# port, lets Mono trust its certificate, runs the tests under Xvfb and stops the stand-in.
set -euo pipefail
cd "$(dirname "$0")/.."
port="${STANDIN_PORT:-48443}"
pem="$(mktemp -d)/standin.pem"
dotnet build stubs/LicenseServiceStandIn -c Release -o stubs/LicenseServiceStandIn/bin/out
dotnet stubs/LicenseServiceStandIn/bin/out/LicenseServiceStandIn.dll "$port" "$pem" &
standin=$!
trap 'kill $standin' EXIT
for i in $(seq 60); do [ -s "$pem" ] && break; sleep 1; done
cert-sync --user "$pem"
STANDIN_PORT="$port" xvfb-run -a dotnet test tests/BririTra.Tests.csproj
