#!/bin/sh
# Starts the stand-in for the update server (HTTP document + FTP zip) used by AutoUpdate.exe.
# Usage: stubs/update/run.sh [HTTP_PORT=18120] [FTP_PORT=2121]    (127.0.0.1 only; Ctrl+C stops both)
exec /usr/bin/python3 "$(dirname "$0")/update_stub.py" "${1:-18120}" "${2:-2121}"
