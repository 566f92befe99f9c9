#!/bin/sh
# Writes the repo's revision count to sum.txt in the working folder as label:number.
count=$(git rev-list --count HEAD) || exit 1
echo "sum:$count" > sum.txt
