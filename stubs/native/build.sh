#!/bin/sh
# Builds the native stand-ins (the C sources beside this script) with gcc into
# lib<name>.so next to SchematicDatasetEditor.exe, where the dllmap entries of
# the editor's App.config find them, and copies them into each folder given as
# an argument (e.g. the tests' output folder).
# Usage: sh stubs/native/build.sh [extra output folder]...
set -e
here=$(cd "$(dirname "$0")" && pwd)
out="$here/../../002_SchematicDatasetEditor/bin/Debug/net48"
mkdir -p "$out"
for src in "$here"/*.c; do
    name=$(basename "$src" .c)
    gcc -shared -fPIC -O2 -Wall -o "$out/lib$name.so" "$src" -ldl
    for dir in "$@"; do
        mkdir -p "$dir"
        cp "$out/lib$name.so" "$dir/"
    done
done
