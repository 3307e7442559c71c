// One pass of the two-pass gaussian blur, as GLSL for the OpenGL (DesktopGL) build; the pixel
// shader that GaussianBlur.cs drives. SpriteBatch supplies the vertex shader and binds the source
// texture to unit 0. Each pass adds SAMPLE_COUNT taps taken at the pass's offsets, each scaled by
// its kernel weight: weights[i] is ps_uniforms_vec4[i].x, offsets[i] is
// ps_uniforms_vec4[SAMPLE_COUNT + i].xy. SAMPLE_COUNT is 2 * radius + 1 for the radius Game1 uses.
#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

#define SAMPLE_COUNT 15

uniform vec4 ps_uniforms_vec4[2 * SAMPLE_COUNT];
uniform sampler2D ps_s0;
varying vec4 vTexCoord0;

void main()
{
    vec4 color = vec4(0.0);
    for (int i = 0; i < SAMPLE_COUNT; i++)
    {
        color += texture2D(ps_s0, vTexCoord0.xy + ps_uniforms_vec4[SAMPLE_COUNT + i].xy) * ps_uniforms_vec4[i].x;
    }
    gl_FragColor = color;
}
