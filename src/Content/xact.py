#!/usr/bin/env python3
"""Writes the blank XACT placeholders that MintAudioComponent opens: Aud/Music.xgs (categories
Effects and Music), Aud/Music.xwb (one silent wave) and Aud/Effects.xsb (one simple cue per cue
name the game plays, each a sound in the Effects category playing that wave).
Run from this folder: python3 xact.py"""
import struct

CATEGORIES = ["Effects", "Music"]
CUES = ["blockFail", "blockLand", "blockPop", "blockSelect", "blockSwap", "brush", "click",
        "clickrev", "cracker", "explode", "gaugefull", "hohoho", "invalid", "levelend",
        "levelstart", "lockedclick", "magic", "matchbrick", "menuClick", "menuSelect", "paintpot",
        "splashsound", "star", "tick", "unlock"]
WAVE_BANK = b"Music"
SAMPLES = 2205  # a tenth of a second, mono, 22050 Hz, 16 bit

def settings():
    names = b"".join(c.encode() + b"\0" for c in CATEGORIES)
    head = b"XGSF" + struct.pack("<HHHIIBH6H", 46, 42, 0, 0, 0, 1, len(CATEGORIES), *[0] * 6)
    offsets = struct.pack("<11I", 77, 0, 0, 0, 0, 0, 77 + 10 * len(CATEGORIES), 0, 0, 0, 0)
    cats = b"".join(struct.pack("<BHHBHBB", 255, 0, 0, 0, 0xFFFF, 0xB4, 2) for _ in CATEGORIES)
    return head + offsets + cats + names

def wave_bank():
    data = bytes(SAMPLES * 2)
    fmt = 0 | 1 << 2 | 22050 << 5 | 2 << 23 | 1 << 31
    head = b"WBND" + struct.pack("<II10I", 46, 44, 52, 96, 148, 24, 0, 0, 0, 0, 172, len(data))
    bank = struct.pack("<II64sIII12x", 0, 1, WAVE_BANK, 24, 64, 4)
    entry = struct.pack("<6I", SAMPLES << 4, fmt, 0, len(data), 0, 0)
    return head + bank + entry + data

def sound_bank():
    n = len(CUES)
    names = b"".join(c.encode() + b"\0" for c in CUES)
    cues_at = 138 + len(names)
    sounds_at = cues_at + 5 * n
    head = b"SDBK" + struct.pack("<HHHIIBHHHHBHHH", 46, 43, 0, 0, 0, 1, n, 0, 0, n, 1, n, len(names), 0)
    offsets = struct.pack("<10I", cues_at, 0, 138, 0, 0, 0, 74, 0, 0, sounds_at)
    cues = b"".join(struct.pack("<BI", 0, sounds_at + 12 * i) for i in range(n))
    effects = CATEGORIES.index("Effects")
    sounds = b"".join(struct.pack("<BHBhBHHB", 0, effects, 0xB4, 0, 0, 12, 0, 0) for _ in range(n))
    return head + offsets + struct.pack("<64s", WAVE_BANK) + names + cues + sounds

for name, data in (("Aud/Music.xgs", settings()), ("Aud/Music.xwb", wave_bank()), ("Aud/Effects.xsb", sound_bank())):
    with open(name, "wb") as f:
        f.write(data)
