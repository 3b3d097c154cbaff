#!/usr/bin/env bash
# Starts the stand-in for the outside account service that NodeAuthService calls over HTTPS.
# Idempotent: does nothing if something already listens on 127.0.0.1:443, else builds and starts
# one instance in the background and waits until it answers (30 s at most). Run setup.sh (as root)
# first. The service gets the caller's UNITY_AUTH_API_KEY, or local-dev-key when it is unset; it
# logs to /tmp/auth-service.log.
set -euo pipefail
cd "$(dirname "$0")"
export UNITY_AUTH_API_KEY="${UNITY_AUTH_API_KEY:-local-dev-key}"
log=/tmp/auth-service.log

listening() { (exec 3<>/dev/tcp/127.0.0.1/443) 2>/dev/null; }

# One caller at a time, so two concurrent calls start one instance.
exec 9>/tmp/auth-service.lock
flock 9

if ! listening; then
  if ! dotnet build -c Release -nologo -v q AuthService.csproj >/tmp/auth-service-build.log 2>&1; then
    cat /tmp/auth-service-build.log
    exit 1
  fi
  nohup dotnet bin/Release/net10.0/AuthService.dll >>"$log" 2>&1 9>&- &
  pid=$!
  for _ in $(seq 60); do
    listening && break
    if ! kill -0 "$pid" 2>/dev/null; then
      echo "auth service: exited at start, see $log"
      tail -n 5 "$log"
      exit 1
    fi
    sleep 0.5
  done
  if ! listening; then
    echo "auth service: not answering after 30 s, see $log"
    exit 1
  fi
  echo "auth service: started (pid $pid), log $log"
fi

# A service already running with another key would refuse the game server's every call.
code=$(printf 'X-API-Key: %s\n' "$UNITY_AUTH_API_KEY" | curl -sk -o /dev/null -w '%{http_code}' \
  -H @- https://auth.example/api/internal/auth/deletions/pending || true)
if [ "$code" != 200 ]; then
  echo "auth service: https://auth.example answers $code with this UNITY_AUTH_API_KEY (expected 200)"
  exit 1
fi
echo "auth service: ready on https://auth.example"
