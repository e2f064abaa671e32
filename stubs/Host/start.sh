#!/usr/bin/env bash
# Starts the Flow server stand-in on 127.0.0.1:<port> (default 5000), unless one runs there, and the host against it.
# The host reads its commands from standard input; further arguments go to the host.
set -euo pipefail
cd "$(dirname "$0")/../.."
port="${1:-5000}"
shift || true
dotnet build ElbeRix.Flow.sln -nologo -v q >&2
# A server already listening on the port is used as it is (its sittings outlive the client's restarts).
listening() { (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; }
if ! listening; then
	dotnet stubs/FlowServer/bin/Debug/net10.0/FlowServer.dll "$port" >&2 &
	server=$!
	trap 'kill $server' EXIT
	until listening; do sleep 0.2; done
fi
export FLOW_PIN_SERVICE_URL="http://127.0.0.1:$port/PinWebService/PinCodeService.svc"
dotnet stubs/Host/bin/Debug/net10.0/ElbeRix.Flow.Host.dll "$@"
