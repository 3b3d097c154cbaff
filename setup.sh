#!/usr/bin/env bash
# One-time machine setup, run as root; safe to run again. It points the game's host names at this
# machine and makes the local CA and the certificates the game and the account service read.
set -euo pipefail
cd "$(dirname "$0")"

for name in game-server.example auth.example; do
  grep -qE "^[^#]*[[:space:]]$name([[:space:]]|\$)" /etc/hosts || echo "127.0.0.1 $name" >> /etc/hosts
done

if ! command -v openssl >/dev/null || ! command -v update-ca-certificates >/dev/null; then
  apt-get update -qq && apt-get install -y -qq openssl ca-certificates >/dev/null
fi

ca=.setup/ca
mkdir -p "$ca" Assets/Certificates Assets/StreamingAssets/Certificates stubs/AuthService/certs
if [ ! -f "$ca/ca.pem" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Game Local CA" \
    -keyout "$ca/ca-key.pem" -out "$ca/ca.pem" 2>/dev/null
fi

# issue NAME CERT KEY: a certificate for NAME signed by the local CA.
issue() {
  [ -f "$2" ] && [ -f "$3" ] && openssl verify -CAfile "$ca/ca.pem" "$2" >/dev/null 2>&1 && return 0
  openssl req -newkey rsa:2048 -nodes -subj "/CN=$1" -keyout "$3" -out "$ca/$1.csr" 2>/dev/null
  printf 'subjectAltName=DNS:%s\nextendedKeyUsage=serverAuth\n' "$1" > "$ca/$1.ext"
  openssl x509 -req -in "$ca/$1.csr" -CA "$ca/ca.pem" -CAkey "$ca/ca-key.pem" -CAcreateserial \
    -days 825 -extfile "$ca/$1.ext" -out "$2" 2>/dev/null
}
issue game-server.example Assets/Certificates/server.pem Assets/Certificates/server-key.pem
issue auth.example stubs/AuthService/certs/auth.pem stubs/AuthService/certs/auth-key.pem
cp "$ca/ca.pem" Assets/StreamingAssets/Certificates/ca.pem

if ! cmp -s "$ca/ca.pem" /usr/local/share/ca-certificates/game-local-ca.crt; then
  cp "$ca/ca.pem" /usr/local/share/ca-certificates/game-local-ca.crt
  update-ca-certificates >/dev/null 2>&1
fi
echo "setup: hosts, certificates and CA ready"
