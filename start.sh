#!/usr/bin/env bash
# Builds FileMaid and starts it under Mono with every stand-in from stubs/ wired in: the WMI and
# shell stand-ins lie beside FileMaid.exe, ntbackup.exe is found through %systemroot%, and the
# activation server stand-in answers as the HTTP proxy. Without a display it runs under Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build FileMaid.slnx -nologo -v q
work=$(mktemp -d)
mkdir -p "$work/windows/system32" "$work/temp"
cp stubs/ntbackup/bin/Debug/net48/ntbackup.exe "$work/windows/system32/"
port=${FILEMAID_ACTIVATION_PORT:-8631}
mono stubs/ActivationServer/bin/Debug/net48/ActivationServer.exe "$port" &
server=$!
trap 'kill $server; rm -rf "$work"' EXIT
run=""
[ -n "${DISPLAY:-}" ] || run="xvfb-run -a"
systemroot="$work/windows" temp="$work/temp" MONO_IOMAP=all http_proxy="http://127.0.0.1:$port" \
	$run mono bin/Debug/net48/FileMaid.exe
