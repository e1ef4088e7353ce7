#!/usr/bin/env bash
# Makes a part's Resource class (C#) from its Android resources, as the Android build does: aapt takes
# file names in lower case only, so the files are copied under such names and the Resource class keeps
# the names as written; the framework's resources (Debian's android-framework-res) resolve android:
# attributes. Usage: aapt-resources.sh RESOURCES MANIFEST OUTDIR NAMESPACE
set -euo pipefail
res=$1 manifest=$2 out=$3 namespace=$4
rm -rf "$out/aapt"
mkdir -p "$out/aapt/res"
cp -r "$res"/. "$out/aapt/res/"
: > "$out/aapt/names.sed"
find "$out/aapt/res" -type f | while read -r file; do
  name=$(basename "$file")
  lower=$(echo "$name" | tr 'A-Z' 'a-z')
  if [ "$name" != "$lower" ]; then
    mv "$file" "$(dirname "$file")/$lower"
    echo "s/ int ${lower%%.*}=/ int ${name%%.*}=/" >> "$out/aapt/names.sed"
  fi
done
framework=/usr/share/android-framework-res/framework-res.apk
include=()
[ -f "$framework" ] && include=(-I "$framework")
aapt package -f -m -J "$out/aapt" -S "$out/aapt/res" -M "$manifest" "${include[@]}"
find "$out/aapt" -name R.java | xargs sed -f "$out/aapt/names.sed" \
  -e "s/^package .*;/namespace $namespace {/" \
  -e 's/public final class R {/public partial class Resource {/' \
  -e 's/public static final class \(.\)/public partial class \u\1/' \
  -e 's/public partial class Attr {/public partial class Attribute {/' \
  -e 's/public static final int /public const int /' \
  -e '$a }' > "$out/Resource.designer.cs"
