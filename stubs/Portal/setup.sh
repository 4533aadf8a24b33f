#!/bin/bash
# Set-up of the portal stand-in stubs/Portal (as root, called by setup.sh): the host of the connector's Local
# environment (Configuration.ForDeveloper, domain env-dev.example) resolves to this machine, and a self-signed
# certificate for it is made once and trusted by the system and by Mono's certificate store.
set -euo pipefail
host=services.env-dev.example
dir=/etc/ssl/dorrinex-portal
grep -q "[[:space:]]$host\$" /etc/hosts || echo "127.0.0.1 $host" >> /etc/hosts
if [ ! -f "$dir/portal.pfx" ]; then
  mkdir -p "$dir"
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=$host" -addext "subjectAltName=DNS:$host" \
    -keyout "$dir/portal.key" -out "$dir/portal.crt" 2>/dev/null
  # 3DES/SHA1 protection: the forms Mono's PKCS#12 reader knows.
  openssl pkcs12 -export -in "$dir/portal.crt" -inkey "$dir/portal.key" -out "$dir/portal.pfx" -passout pass: \
    -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1
fi
cp "$dir/portal.crt" /usr/local/share/ca-certificates/dorrinex-portal.crt
update-ca-certificates >/dev/null
cert-sync --quiet /etc/ssl/certs/ca-certificates.crt
