#!/usr/bin/env python3
"""A stand-in for MonoGame's effect compiler, which cannot run on Linux here (it needs
Microsoft's d3dcompiler_47.dll under Wine).

It packs the hand-written GLSL pixel shader of the pause screen's blur into MonoGame's compiled
effect format (MGFX version 11, OpenGL profile) inside an .xnb, with the one technique and the
parameters that GaussianBlur.cs sets: technique "GaussianBlur" with one pass, float weights[N],
float2 offsets[N] and the texture colorMapTexture, where N is the shader's SAMPLE_COUNT.

usage: mgfx.py GaussianBlur.glsl GaussianBlur.xnb
"""
import re
import struct
import sys
import zlib


def string(text):
    # .NET BinaryWriter: 7-bit encoded length, then UTF-8
    data = text.encode('utf-8')
    return uint7(len(data)) + data


def uint7(n):
    out = b''
    while n >= 0x80:
        out += bytes([(n & 0x7f) | 0x80])
        n >>= 7
    return out + bytes([n])


def i32(n):
    return struct.pack('<i', n)


def parameter(klass, kind, name, rows, columns, elements=(), defaults=None):
    out = bytes([klass, kind]) + string(name) + string('') + i32(0) + bytes([rows, columns])
    out += i32(len(elements)) + b''.join(elements) + i32(0)
    if not elements and kind == 3:
        out += struct.pack('<%df' % (rows * columns), *(defaults or [0.0] * (rows * columns)))
    return out


SCALAR, VECTOR, OBJECT = 0, 1, 3
SINGLE, TEXTURE2D = 3, 7


def effect(glsl):
    n = int(re.search(r'#define\s+SAMPLE_COUNT\s+(\d+)', glsl).group(1))

    # One constant buffer: weights[i] in register i, offsets[i] in register n + i.
    body = i32(1) + string('ps_uniforms_vec4') + struct.pack('<h', 2 * n * 16)
    body += i32(2) + i32(0) + struct.pack('<H', 0) + i32(1) + struct.pack('<H', n * 16)

    # One pixel shader; its sampler on unit 0 takes the texture of parameter 2.
    code = glsl.encode('utf-8')
    body += i32(1) + b'\0' + string('GaussianBlur.glsl') + string('main') + i32(len(code)) + code
    body += bytes([1, 0, 0, 0, 0]) + string('ps_s0') + bytes([2])
    body += bytes([1, 0]) + bytes([0])

    weights = [parameter(SCALAR, SINGLE, '', 1, 1) for _ in range(n)]
    offsets = [parameter(VECTOR, SINGLE, '', 1, 2) for _ in range(n)]
    body += i32(3)
    body += parameter(SCALAR, SINGLE, 'weights', 1, 1, weights)
    body += parameter(VECTOR, SINGLE, 'offsets', 1, 2, offsets)
    body += parameter(OBJECT, TEXTURE2D, 'colorMapTexture', 0, 0)

    # One technique with one pass: no vertex shader, pixel shader 0, no render states.
    body += i32(1) + string('GaussianBlur') + i32(0) + i32(1)
    body += string('P0') + i32(0) + i32(-1) + i32(0) + b'\0\0\0'

    # The effect key tells effects apart in the device's cache.
    return b'MGFX' + bytes([11, 0]) + i32(zlib.crc32(body) & 0x7fffffff) + body + b'MGFX'


def xnb(mgfx):
    content = uint7(1) + string('Microsoft.Xna.Framework.Content.EffectReader') + i32(0)
    content += uint7(0) + uint7(1) + i32(len(mgfx)) + mgfx
    return b'XNBd' + bytes([5, 0]) + struct.pack('<I', 10 + len(content)) + content


if __name__ == '__main__':
    with open(sys.argv[1], encoding='utf-8') as source:
        data = xnb(effect(source.read()))
    with open(sys.argv[2], 'wb') as target:
        target.write(data)
