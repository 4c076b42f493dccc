# Builds the site and serves it on http://127.0.0.1:8080 until stopped; $1 may name a copy of src to serve instead.
cd "$(dirname "$0")" && dotnet build src -nologo -v q || exit 1
fastcgi-mono-server4 /applications=/:${1:-src} /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/" -c stubs/nginx.conf -g 'daemon off;' &
trap 'kill $(jobs -p)' EXIT
wait
