#!/bin/sh
# Stands in for a real certificate authority: puts the local CA of the stand-in web server
# (stubs/shopsite/ca/ca.pem, created here first if missing) into this machine's trust store,
# from where Debian's ca-certificates-mono carries it into Mono's store. Needs root (or sudo).
set -e
here=$(cd "$(dirname "$0")" && pwd)
ca=$(python3 "$here/server.py" --make-ca)
dest=/usr/local/share/ca-certificates/shopsite-standin-ca.crt
sudo=""
[ "$(id -u)" = 0 ] || sudo=sudo
if ! cmp -s "$ca" "$dest" 2>/dev/null; then
    $sudo mkdir -p /usr/local/share/ca-certificates
    $sudo cp "$ca" "$dest"
    $sudo update-ca-certificates >/dev/null
fi
echo "trusted: $ca"
