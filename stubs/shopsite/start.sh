#!/bin/sh
# Runs a command (the program) against the stand-in web server, which stands in for the outside
# web (shop website, maker's service, licence server, sign-in); the registry value written here
# stands in for the browser install (IE 11) the main window looks for. Steps: trust the server's
# CA (trust-ca.sh), write svcVersion 11.0 under HKLM\SOFTWARE\Microsoft\Internet Explorer into
# Mono's registry store, start server.py on a free port in the background, run the command with
# http_proxy/https_proxy pointing at it and MONO_IOMAP=all, and stop the server afterwards.
#
#   stubs/shopsite/start.sh mono src/bin/Debug/net48/ItemDownloader.exe
#
# The server's request log goes to stubs/shopsite/state/server.log.
set -e
here=$(cd "$(dirname "$0")" && pwd)
[ $# -gt 0 ] || { echo "usage: $0 COMMAND [ARGS...]" >&2; exit 2; }
sudo=""
[ "$(id -u)" = 0 ] || sudo=sudo

"$here/trust-ca.sh" >/dev/null

# Mono keeps HKLM under /etc/mono/registry/LocalMachine, one folder per key (lower-case), with
# the key's values in values.xml, written exactly as Microsoft.Win32.Registry writes it.
regdir="/etc/mono/registry/LocalMachine/software/microsoft/internet explorer"
if ! grep -qs 'name="svcVersion"' "$regdir/values.xml"; then
    $sudo mkdir -p "$regdir"
    if [ -f "$regdir/values.xml" ]; then
        $sudo sed -i 's|</values>|<value name="svcVersion"\ntype="string">11.0</value>\n</values>|' "$regdir/values.xml"
    else
        printf '<values>\n<value name="svcVersion"\ntype="string">11.0</value>\n</values>\n' | $sudo tee "$regdir/values.xml" >/dev/null
    fi
fi

mkdir -p "$here/state"
out=$(mktemp)
python3 "$here/server.py" --port 0 --verbose >"$out" 2>>"$here/state/server.log" &
pid=$!
trap 'kill $pid 2>/dev/null; rm -f "$out"' EXIT
trap 'exit 130' INT TERM
port=""
for _ in $(seq 1 100); do
    port=$(sed -n 's/^PORT //p' "$out")
    [ -n "$port" ] && break
    kill -0 $pid 2>/dev/null || break
    sleep 0.1
done
[ -n "$port" ] || { echo "the stand-in web server did not start; see $here/state/server.log" >&2; exit 1; }
echo "stand-in web server on 127.0.0.1:$port (log: $here/state/server.log)" >&2

export http_proxy="http://127.0.0.1:$port" https_proxy="http://127.0.0.1:$port"
export HTTP_PROXY="$http_proxy" HTTPS_PROXY="$https_proxy" MONO_IOMAP=all
set +e
"$@"
exit $?
