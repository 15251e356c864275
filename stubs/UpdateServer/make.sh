#!/bin/bash
# Stand-in for the update server's content (the CDN): builds a folder that any static file server on 127.0.0.1 serves
# to the launcher's update job (Android mode), from the current build:
#   version.txt                 the keys of GameDll/data/version.txt (the version the Player's install ships), with the
#                               version raised by one, cdn:http://127.0.0.1:<port>/ and nordenia:<installer>
#   filelist_<version>.zip      filelist.txt: one line name:crc:size per file (crc: CRC32 in hex, size in bytes)
#   <name>_<crc>.zip            each file: GameDll.dll and the files of GameDll/data; GameDll.dll, .txt, .csv and .xml
#                               zipped (the launcher unzips them), the others as they are (the launcher writes them raw)
#   with --obb N, the resource bundle (OBB) the launcher takes first, and obbcount:N in version.txt:
#   _obb/obb_<installer>_<i>.zip  i = 1..N, the same files shared out between them, each at its path (ExtractZipAll)
#   _obb/obbfilelist_<installer>.zip  obbfilelist.txt: the file list of the bundle (it becomes localfilelist.txt)
#
#   bash stubs/UpdateServer/make.sh [--out DIR] [--port P] [--gamedll FILE] [--version V] [--obb N]
#     --out DIR       the folder to fill (default <repo>/run/update/, emptied first)
#     --port P        the port the file server listens on (default 8080)
#     --gamedll FILE  default: the newest GameDll/bin/**/GameDll.dll
#     --version V     the server version (default: the version of GameDll/data/version.txt, last number + 1)
#     --obb N         lay out a resource bundle of N OBB files (default 0: none)
set -e
REPO="$(cd "$(dirname "$0")/../.." && pwd)"
OUT="$REPO/run/update"; PORT=8080; GAMEDLL=""; VERSION=""; OBB=0
while [ $# -gt 0 ]; do
	case "$1" in
		--out) OUT="$2"; shift 2 ;;
		--port) PORT="$2"; shift 2 ;;
		--gamedll) GAMEDLL="$2"; shift 2 ;;
		--version) VERSION="$2"; shift 2 ;;
		--obb) OBB="$2"; shift 2 ;;
		*) echo "unknown argument: $1" >&2; exit 2 ;;
	esac
done
if [ -z "$GAMEDLL" ]; then
	GAMEDLL="$(ls -t $(find "$REPO/GameDll/bin" -name GameDll.dll 2>/dev/null) 2>/dev/null | head -1)"
fi
if [ -z "$GAMEDLL" ] || [ ! -f "$GAMEDLL" ]; then
	echo "no GameDll.dll: run 'dotnet build Game.sln' first, or give --gamedll" >&2
	exit 1
fi

python3 - "$REPO" "$OUT" "$PORT" "$GAMEDLL" "$VERSION" "$OBB" <<'EOF'
import os, re, shutil, sys, zipfile, zlib
repo, out, port, gamedll, version, obb = sys.argv[1:7]
obb = int(obb)
data = os.path.join(repo, "GameDll", "data")
installer = "gz1209"          # AndroidClass.s_Installer
platform = "nordenia"         # AndroidClass.s_PlatformName

keys = []
for line in open(os.path.join(data, "version.txt"), encoding="utf-8").read().splitlines():
    if ":" in line:
        keys.append(tuple(line.split(":", 1)))
local = dict(keys).get("version", "0")
if not version:
    m = re.search(r"(\d+)(\D*)$", local)
    version = local[:m.start(1)] + str(int(m.group(1)) + 1).zfill(len(m.group(1))) + m.group(2) if m else local + "1"

if os.path.isdir(out):
    shutil.rmtree(out)
os.makedirs(out)

files = [("GameDll.dll", gamedll)]
for root, dirs, names in os.walk(data):
    dirs.sort()
    for n in sorted(names):
        name = os.path.relpath(os.path.join(root, n), data).replace(os.sep, "/")
        if name != "version.txt":
            files.append((name, os.path.join(root, n)))

lines = []
for name, path in files:
    raw = open(path, "rb").read()
    crc = zlib.crc32(raw) & 0xffffffff
    target = os.path.join(out, "%s_%x.zip" % (name, crc))
    os.makedirs(os.path.dirname(target), exist_ok=True)
    if name.endswith(("GameDll.dll", ".txt", ".csv", ".xml")):
        with zipfile.ZipFile(target, "w", zipfile.ZIP_DEFLATED) as z:
            z.writestr(os.path.basename(name), raw)
    else:
        shutil.copyfile(path, target)
    lines.append("%s:%x:%d" % (name, crc, len(raw)))

with zipfile.ZipFile(os.path.join(out, "filelist_%s.zip" % version), "w", zipfile.ZIP_DEFLATED) as z:
    z.writestr("filelist.txt", "".join(l + "\r\n" for l in lines))

if obb > 0:
    os.makedirs(os.path.join(out, "_obb"))
    for i in range(obb):
        with zipfile.ZipFile(os.path.join(out, "_obb", "obb_%s_%d.zip" % (installer, i + 1)), "w", zipfile.ZIP_DEFLATED) as z:
            for name, path in files[i::obb]:
                z.write(path, name)
    with zipfile.ZipFile(os.path.join(out, "_obb", "obbfilelist_%s.zip" % installer), "w", zipfile.ZIP_DEFLATED) as z:
        z.writestr("obbfilelist.txt", "".join(l + "\r\n" for l in lines))

keys = [kv for kv in keys if kv[0] not in ("version", "cdn", platform, "obbcount")]
keys = [("version", version)] + keys + [(platform, installer), ("cdn", "http://127.0.0.1:%s/" % port)]
if obb > 0:
    keys.append(("obbcount", str(obb)))
with open(os.path.join(out, "version.txt"), "w", newline="") as f:
    f.write("".join("%s:%s\r\n" % kv for kv in keys))

print("update folder %s: version %s (the install has %s), %d files, %d OBB files, GameDll.dll from %s" % (out, version, local, len(lines), obb, gamedll))
EOF
