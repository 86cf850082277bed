#!/usr/bin/env python3
"""Packs Texts.tsv (id, then one column a language) into Texts.bytes, the string table that
LocalizationManager reads:
  u8 language count L, u16 text count, L x u32 offset of each language's text block;
  per text: u8 id length (with its NUL), id, NUL, L x (u32 offset in the block, u16 length with NUL);
  then each language's block of NUL-ended UTF-8 texts."""
import os, struct

here = os.path.dirname(os.path.abspath(__file__))
rows = [l.rstrip("\n").split("\t") for l in open(os.path.join(here, "Texts.tsv"), encoding="utf-8") if not l.startswith("#")]
languages = len(rows[0]) - 1
blocks, slots = [b"" for _ in range(languages)], []
for row in rows:
    entry = []
    for lang in range(languages):
        text = row[1 + lang].replace("\\n", "\n").encode("utf-8") + b"\0"
        entry.append(struct.pack("<IH", len(blocks[lang]), len(text)))
        blocks[lang] += text
    key = row[0].encode("utf-8") + b"\0"
    slots.append(struct.pack("<B", len(key)) + key + b"".join(entry))
start = 3 + 4 * languages + sum(len(s) for s in slots)
offsets = []
for block in blocks:
    offsets.append(start)
    start += len(block)
data = struct.pack("<BH", languages, len(rows)) + b"".join(struct.pack("<I", o) for o in offsets) + b"".join(slots) + b"".join(blocks)
open(os.path.join(here, "Texts.bytes"), "wb").write(data)
